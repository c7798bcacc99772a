/*
 * Does the same for a TextMesh: Start caches the component, then UpdateLocale puts in the
 * current-language string for localizationKey, with backslash-n pairs turned into line breaks. A
 * missing key or component leaves the text unchanged.
 */
using System;
using UnityEngine;

namespace Localization
{
    public class LocalizeMeshText : LocalizeBase
    {
        private TextMesh text;

        public override void UpdateLocale()
        {
            if (!text)
                return;

            if (!string.IsNullOrEmpty(localizationKey) && Locale.CurrentLanguageStrings.ContainsKey(localizationKey))
                text.text = Locale.CurrentLanguageStrings[localizationKey].Replace("\\n", string.Empty + '\n');
        }

        protected override void Start()
        {
            text = GetComponent<TextMesh>();

            base.Start();
        }
    }
}
