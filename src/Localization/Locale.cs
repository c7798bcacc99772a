using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    public static class Locale
    {
        const string PlayerLanguageKey = "playerLanguage";

        static string currentLanguage;
        static Dictionary<string, string> currentLanguageStrings;

        // Set by the first LocalizeBase or LevelManager to start, so the player's language is applied
        // once per run.
        public static bool currentLanguageHasBeenSet;

        // English until a language is set, so a string can be read before any scene applies one.
        public static Dictionary<string, string> CurrentLanguageStrings
        {
            get
            {
                if (currentLanguageStrings == null)
                    CurrentLanguage = SystemLanguage.English.ToString();
                return currentLanguageStrings;
            }
        }

        // A SystemLanguage name; the strings file Resources/<name> is loaded, English when the language
        // has none.
        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set
            {
                var file = Resources.Load<TextAsset>(value);
                if (file == null)
                {
                    value = SystemLanguage.English.ToString();
                    file = Resources.Load<TextAsset>(value);
                }
                currentLanguage = value;
                currentLanguageStrings = new Dictionary<string, string>();
                if (file == null)
                    return;

                // One "key=value" a line; a line break in a value stays written as \n.
                foreach (var line in file.text.Split('\n'))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                        currentLanguageStrings[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r');
                }
            }
        }

        // Kept in PlayerPrefs; the system's language until the player picks one.
        public static SystemLanguage PlayerLanguage
        {
            get { return (SystemLanguage)PlayerPrefs.GetInt(PlayerLanguageKey, (int)Application.systemLanguage); }
            set
            {
                PlayerPrefs.SetInt(PlayerLanguageKey, (int)value);
                PlayerPrefs.Save();
            }
        }
    }
}
