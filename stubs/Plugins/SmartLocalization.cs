// Stand-in for the SmartLocalization library: the texts of one language at a time, read from the language files
// under Assets/Resources/Localization (en is the default).
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;

        Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.ChangeLanguage("en");
                }
                return instance;
            }
        }

        /// <summary>
        /// An unknown language keeps the texts that were loaded.
        /// </summary>
        public void ChangeLanguage(string languageName)
        {
            TextAsset file = Resources.Load<TextAsset>("Localization/" + languageName);
            if (file == null)
            {
                Debug.LogError("No language file for " + languageName);
                return;
            }
            texts = JsonSerializer.Deserialize<Dictionary<string, string>>(file.bytes);
        }

        /// <summary>
        /// A key missing from the language gives null.
        /// </summary>
        public string GetTextValue(string key)
        {
            string value;
            return texts.TryGetValue(key, out value) ? value : null;
        }
    }
}
