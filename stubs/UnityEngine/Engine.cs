// Stand-in for the Unity engine's clock, log, assets, audio, language, prefs and inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1;

        public static float timeScale { get { return scale; } set { scale = value; } }
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            scale = 1;
            deltaTime = 0;
            time = 0;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            // Every frame lasts a fixed EngineLoop.FrameLength times timeScale here, unlike Unity,
            // where deltaTime is the measured length of the last frame.
            deltaTime = EngineLoop.FrameLength * scale;
            time += deltaTime;
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static readonly Logger logger = new Logger();

        public static void Log(object message)
        {
            if (logger.logEnabled)
            {
                Console.Error.WriteLine(message);
            }
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Play only sets the flag and no clip sounds; isPlaying then stays true until Stop,
            // unlike Unity, where it turns false once a non-looping clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40,
    }

    public static class Application
    {
        /// <summary>From the LANG setting: zh… is Chinese, anything else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                return lang.StartsWith("zh", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
            }
        }
    }

    /// <summary>Kept in the file that the GAME_SAVE setting names (save.txt in the working folder by default).</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string path { get { return Environment.GetEnvironmentVariable("GAME_SAVE") ?? "save.txt"; } }

        internal static void Reload()
        {
            values = null;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                values[line.Substring(0, tab)] = line.Substring(tab + 1);
                            }
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            // A stored value that is not a number throws here, while Unity returns defaultValue
            // when the key holds another type.
            return HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until Save or quit.
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (var pair in Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(path, lines);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}
