using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Texts by key in the current language, read from the TextAsset Localization/&lt;language&gt;
    /// (Resources/Localization/English.txt, Russian.txt): one "key=text" a line. The chosen
    /// language is kept in PlayerPrefs; until one is chosen it follows the system language.
    /// </summary>
    public static class Localizator
    {
        private const string LanguageKey = "Localizator_Language";

        private static Dictionary<string, string> strings;
        private static SystemLanguage stringsLanguage;

        public static event Action OnLanguageChanged;

        public static SystemLanguage GetLanguage()
        {
            if (PlayerPrefs.HasKey(LanguageKey))
            {
                return (SystemLanguage)PlayerPrefs.GetInt(LanguageKey);
            }

            return Application.systemLanguage == SystemLanguage.Russian ? SystemLanguage.Russian : SystemLanguage.English;
        }

        /// <summary>
        /// The text of key in the current language, or the key itself when it has none.
        /// </summary>
        public static string s(string key)
        {
            SystemLanguage language = GetLanguage();
            if (strings == null || stringsLanguage != language)
            {
                Load(language);
            }

            string text;
            return strings.TryGetValue(key, out text) ? text : key;
        }

        public static void LocalizatorSetEnglish()
        {
            SetLanguage(SystemLanguage.English);
        }

        public static void LocalizatorSetRussian()
        {
            SetLanguage(SystemLanguage.Russian);
        }

        private static void SetLanguage(SystemLanguage language)
        {
            PlayerPrefs.SetInt(LanguageKey, (int)language);
            PlayerPrefs.Save();
            if (OnLanguageChanged != null)
            {
                OnLanguageChanged();
            }
        }

        private static void Load(SystemLanguage language)
        {
            strings = new Dictionary<string, string>();
            stringsLanguage = language;
            string[] lines = Resources.Load<TextAsset>("Localization/" + language).text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                int separator = lines[i].IndexOf('=');
                if (separator > 0)
                {
                    strings[lines[i].Substring(0, separator)] = lines[i].Substring(separator + 1);
                }
            }
        }
    }
}
