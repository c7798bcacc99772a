/*
 * Fills a UI Text with the current-language string for localizationKey, turning literal
 * backslash-n pairs into line breaks. An empty or unknown key leaves the text unchanged. Start
 * caches the Text before the base Start triggers the first update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    [RequireComponent(typeof(Text))]
    public class Localize : LocalizeBase
    {
        private Text text;

        public override void UpdateLocale()
        {
            if (!text)
                return;
            
            if (!string.IsNullOrEmpty(localizationKey) && Locale.CurrentLanguageStrings.ContainsKey(localizationKey))
                text.text = Locale.CurrentLanguageStrings[localizationKey].Replace("\\n", string.Empty + '\n');
        }

        protected override void Start()
        {
            text = GetComponent<Text>();

            base.Start();
        }
    }
}
