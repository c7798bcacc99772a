/*
 * Holds the shared localizationKey and a Start that picks the player's language on first use, then
 * has the subclass refresh itself. SetCurrentLanguage stores the language in Locale and refreshes
 * every active Localize, so LocalizeMeshText updates only from its own Start. GetLocalizedString
 * returns an empty string for unknown keys.
 */
using UnityEngine;

namespace Localization
{
    public abstract class LocalizeBase : MonoBehaviour
    {
        public string localizationKey;

        public abstract void UpdateLocale();

        protected virtual void Start()
        {
            if (!Locale.currentLanguageHasBeenSet)
            {
                Locale.currentLanguageHasBeenSet = true;
                SetCurrentLanguage(Locale.PlayerLanguage);
            }
            UpdateLocale();
        }

        public static string GetLocalizedString(string key)
        {
            if (Locale.CurrentLanguageStrings.ContainsKey(key))
                return Locale.CurrentLanguageStrings[key];
            return string.Empty;
        }

        public static void SetCurrentLanguage(SystemLanguage language)
        {
            Locale.CurrentLanguage = language.ToString();
            Locale.PlayerLanguage = language;
            var localizeInstances = FindObjectsOfType<Localize>();

            for (int i = 0; i < localizeInstances.Length; i++)
            {
                localizeInstances[i].UpdateLocale();
            }
             
        }
    }
}
