/*
 * Drives the engine from typed commands. Start resets the loop, builds the scene and runs a first
 * frame. Run then splits each line into a command word and an argument and dispatches it. Click
 * and Toggle look up objects by a slash-separated name path through Find, act on their UI
 * component and advance one frame. Wait advances a rounded number of frames, and Screen renders
 * the active hierarchy as indented text. Failures come back as strings beginning "error:", and
 * null means there is nothing to print.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the engine's player does for the game: loads the scene, runs frames, and passes on the
/// typed commands click, toggle, wait and screen.
/// </summary>
public static class Host
{
    /// <summary>
    /// The scene is built after Reset and before Load, and one frame runs before any command is
    /// handled.
    /// </summary>
    public static void Start()
    {
        EngineLoop.Reset();
        SceneBuilder.Build();
        EngineLoop.Load();
        EngineLoop.RunFrame();
    }

    public static string Run(string line)
    {
        // Yields at most two pieces: the command word, and everything after it as a single
        // argument, so a path containing spaces stays whole.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            // A blank or all-space line does nothing, and Program prints nothing for null.
            return null;
        }
        // The remainder is trimmed because it can still begin or end with extra spaces.
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        // Command words are compared exactly, so case matters.
        switch (words[0])
        {
            case "click":
                return Click(argument);
            case "toggle":
                return Toggle(argument);
            case "wait":
                float seconds;
                // Rejects text that does not parse with a dot decimal separator, and rejects
                // negative durations.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                {
                    return "error: wait needs a number of seconds";
                }
                Wait(seconds);
                return null;
            case "screen":
                return Screen();
            default:
                return "error: unknown command " + words[0] + " (click, toggle, wait, screen)";
        }
    }

    public static void Wait(float seconds)
    {
        // The duration becomes a frame count by rounding seconds over the frame length, so
        // anything under half a frame runs no frames. Math.Round sends an exact half to the even
        // count.
        int frames = (int)Math.Round(seconds / EngineLoop.FrameLength);
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.RunFrame();
        }
    }

    /// <summary>
    /// The first active object named as the path's last name, whose parents hold the path's
    /// other names in order.
    /// </summary>
    public static GameObject Find(string path)
    {
        // Roots are tried in EngineLoop.Roots order, and the first root that yields a match wins.
        string[] names = path.Split('/');
        foreach (GameObject root in EngineLoop.Roots)
        {
            GameObject found = find(root, new List<string>(), names);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Depth-first search that keeps path equal to the chain of names from the root down to go. A
    /// candidate must carry the last name. Its ancestors are then scanned upward, using up the
    /// other names right to left whenever one matches, so those names need not belong to direct
    /// parents. For "A/B/C" and the chain X, A, Y, B, C, the ancestor B lowers matched from 2 to 1
    /// and A lowers it to 0.
    /// </summary>
    private static GameObject find(GameObject go, List<string> path, string[] names)
    {
        // An inactive object hides its whole subtree, so every result has only active ancestors.
        // Returning before Add means no removal is owed.
        if (!go.activeSelf)
        {
            return null;
        }
        path.Add(go.name);
        int matched = names.Length - 1;
        if (go.name == names[matched])
        {
            for (int i = path.Count - 2; i >= 0 && matched > 0; i--)
            {
                if (path[i] == names[matched - 1])
                {
                    matched--;
                }
            }
        }
        // matched reaches 0 only when go's name matches and its ancestors supplied every other
        // name. A single-name path starts at 0.
        GameObject found = go.name == names[names.Length - 1] && matched == 0 ? go : null;
        // Children are searched only while nothing is found, so the first match in preorder wins.
        for (int i = 0; found == null && i < go.transform.childCount; i++)
        {
            found = find(go.transform.GetChild(i).gameObject, path, names);
        }
        // Pops go so the shared list again holds the caller's chain.
        path.RemoveAt(path.Count - 1);
        return found;
    }

    public static string Click(string name)
    {
        GameObject go = Find(name);
        Button button = go != null ? go.GetComponent<Button>() : null;
        // A missing object, an object without a button and a disabled button all give the same
        // error.
        if (button == null || !button.enabled)
        {
            return "error: no active button " + name;
        }
        if (!button.interactable)
        {
            return "error: " + name + " cannot be pressed now";
        }
        // The listeners are invoked directly, then one frame runs so later commands see the
        // result.
        button.onClick.Invoke();
        EngineLoop.RunFrame();
        return null;
    }

    public static string Toggle(string name)
    {
        GameObject go = Find(name);
        // Fully qualified because, inside Host, the bare name Toggle means the Toggle method.
        UnityEngine.UI.Toggle toggle = go != null ? go.GetComponent<UnityEngine.UI.Toggle>() : null;
        if (toggle == null || !toggle.enabled)
        {
            return "error: no active toggle " + name;
        }
        // Flips the current state, then runs one frame.
        toggle.isOn = !toggle.isOn;
        EngineLoop.RunFrame();
        return null;
    }

    /// <summary>
    /// Each active object that shows something, indented by its depth: a text in quotes, a
    /// button, a toggle's state, an image's sprite and a fill under 100%.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject root in EngineLoop.Roots)
        {
            print(root, 0, screen);
        }
        // Drops the final newline. An empty hierarchy yields an empty string, which Program does
        // not print.
        return screen.ToString().TrimEnd('\n');
    }

    /// <summary>
    /// An object with nothing to show prints no line, but its children still print at depth + 1, so
    /// indentation follows the real depth.
    /// </summary>
    private static void print(GameObject go, int depth, StringBuilder screen)
    {
        if (!go.activeSelf)
        {
            return;
        }
        StringBuilder shown = new StringBuilder();
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled && text.text != string.Empty)
        {
            // Newlines become " | " so each object keeps to one line.
            shown.Append(" \"" + text.text.Replace("\n", " | ") + "\"");
        }
        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null)
        {
            shown.Append(" <" + image.sprite.name + ">");
        }
        if (image != null && image.enabled && image.fillAmount < 1)
        {
            // For example, a fillAmount of 0.456 gives 45.6, which prints as " 46%". A full image
            // prints no percentage.
            shown.Append(" " + Mathf.RoundToInt(image.fillAmount * 100) + "%");
        }
        Button button = go.GetComponent<Button>();
        if (button != null && button.enabled)
        {
            shown.Append(button.interactable ? " [button]" : " [button, off]");
        }
        UnityEngine.UI.Toggle toggle = go.GetComponent<UnityEngine.UI.Toggle>();
        if (toggle != null && toggle.enabled)
        {
            shown.Append(toggle.isOn ? " [x]" : " [ ]");
        }
        if (shown.Length > 0)
        {
            screen.Append(new string(' ', depth * 2) + go.name + shown + "\n");
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            print(go.transform.GetChild(i).gameObject, depth + 1, screen);
        }
    }
}
