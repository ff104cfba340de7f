using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// Chooses the shown language from the system language; a plain class, ready before any scene
    /// object wakes.
    /// </summary>
    public class LocalizationManager
    {
        public static readonly LocalizationManager instance = new LocalizationManager();

        public bool IsChinese()
        {
            return Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified;
        }
    }
}
