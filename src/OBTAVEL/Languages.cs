/*
 * Keeps the player's language as an int in PlayerPrefs and reads it back with English as the
 * default. SetLanguage stores the choice, queues a disk save for the next frame, reloads the
 * localisation, and only then notifies OnLangChange listeners, so they already find the new texts
 * loaded.
 */
using System;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The player's language, kept in PlayerPrefs (English until chosen).
    /// </summary>
    public static class Languages
    {
        public enum Language
        {
            None,
            English,
            French,
            Portuguese,
            Russian,
            Spanish
        }

        const string language_pref = "Language";

        public static event Action<Language> OnLangChange;

        /// <summary>
        /// Loads the text and sounds of the current language at start.
        /// </summary>
        [AwakeStatic]
        public static void StaticAwake()
        {
            AwakeStaticAttribute.Done(typeof(Languages));
            LocalizationManager.InitLanguage();
        }

        public static Language GetLanguage()
        {
            // The saved int is cast straight to the enum, so reordering or inserting members would
            // change the meaning of choices already saved.
            return (Language)PlayerPrefs.GetInt(language_pref, (int)Language.English);
        }

        public static bool IsAvailable(Language lang)
        {
            return Array.IndexOf(OBTAVELSettings.settings.available_languages, lang) >= 0;
        }

        public static void SetLanguage(Language lang)
        {
            PlayerPrefs.SetInt(language_pref, (int)lang);
            NextFrameCall.SavePrefs();
            LocalizationManager.InitLanguage();
            if (OnLangChange != null)
                OnLangChange(lang);
        }
    }
}
