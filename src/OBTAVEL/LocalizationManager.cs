/*
 * Central static store for localized text and sounds. Text for one language is loaded through
 * LoadableLangText into localization_text, and loaded_text_lang records which language succeeded.
 * Sounds are kept in two dictionaries keyed by lowercase clip name. One holds per-language clips
 * from Sounds/MultiLanguage/<Language>/, and the other holds shared clips from
 * Sounds/NonLanguage/, loaded at static awake. InitLanguage() reloads both text and language
 * sounds for the current language. Lookups check language sounds before shared ones. GetString
 * returns the empty text until some language has loaded.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OBTAVEL {
    public static class LocalizationManager
    {
        /// <summary>
        /// Set only when a load succeeds. GetString treats None as meaning no text is loaded.
        /// </summary>
        public static Languages.Language loaded_text_lang;

        public static Localization.LocalizationText localization_text;

        static Dictionary<string, AudioClip> nonlanguage_sounds = new Dictionary<string, AudioClip>();
        static Dictionary<string, AudioClip> language_sounds = new Dictionary<string, AudioClip>();

        const string multilanguage_path = "Sounds/MultiLanguage/";
        const string nonlanguage_path = "Sounds/NonLanguage/";

        [AwakeStatic]
        public static void StaticAwake()
        {
            AwakeStaticAttribute.Done(typeof(LocalizationManager));
            InitNonLanguage();
        }

        public static void InitLanguage()
        {
            var lang = Languages.GetLanguage();
            InitLanguageText(lang);
            InitLanguage(lang);
        }

        public static void InitLanguageText(Languages.Language lang)
        {
            if (OBTAVELSettings.settings.locale_text_format == TextFormat.Obsolete)
                return;

            // Requesting the language already loaded does nothing, so repeated calls do not
            // reload.
            if (loaded_text_lang == lang)
                return;

            if (!Languages.IsAvailable(lang))
                return;

           // For a Resources path, the handler has already run when this call returns.
           new Localization.LoadableLangText(OBTAVELSettings.settings.locale_text_path, OBTAVELSettings.settings.locale_text_format, 
               ResultLoadTextHandler, lang).Load(Scenes.None);
        }

        static void ResultLoadTextHandler(Localization.LocalizationText result, bool successfully, Languages.Language lang)
        {
            if (successfully)
            {
                loaded_text_lang = lang;
                localization_text = result;
            }
            else
            {
                // If nothing has ever loaded and a non-English file fails, English is tried once.
                // For example, a missing German file at startup falls back to English. If English
                // fails too, or some text is already loaded, the failure is only logged and
                // earlier text stays.
                if(loaded_text_lang == Languages.Language.None && lang != Languages.Language.English)
                {
                    InitLanguageText(Languages.Language.English);
                }
                else
                {
                    Log("Text file for " + lang.ToString() + " not found !");
                }
            }
        }

        public static string GetString(string key)
        {
            if (loaded_text_lang == Languages.Language.None)
            {
                if(OBTAVELSettings.settings.locale_text_format == TextFormat.Obsolete)
                {
                    LogError("Localization Text format is not selected! You can select format in Window/OBTAVELSettings/Resource. Impossible to get a string [" + key + "].");
                }
                else
                {
                    LogError("Impossible to get a string [" + key + "]. LocalizationText is empty now!");
                }
                
                // Callers get LocalizationText.empty rather than null while no text is loaded.
                return Localization.LocalizationText.empty;
            }

            return localization_text[key];
        }

        public static void InitLanguage(Languages.Language required_lang)
        {
            // The previous language's clips are dropped first, so only the required language's
            // sounds remain.
            language_sounds.Clear();
            string folder = multilanguage_path + required_lang.ToString() + "/";
            var clips = Resources.LoadAll(folder);
            Log("Loading MultiLanguage from " + folder);
            for (int i = 0; i < clips.Length; i++)
            {
                AddSound(clips[i] as AudioClip, true);
            }
        }

        public static void InitNonLanguage()
        {
            nonlanguage_sounds.Clear();
            var clips = Resources.LoadAll(nonlanguage_path);
            for (int i = 0; i < clips.Length; i++)
            {
                AddSound(clips[i] as AudioClip, false);
            }
        }

        public static void AddSound(AudioClip clip, bool multilanguage) 
        {
            // Keys are lowercased, so names differing only in case collide. Dictionary.Add throws
            // ArgumentException on a duplicate, which is logged, and the first clip is kept.
            var dict = multilanguage ? language_sounds : nonlanguage_sounds;
            try
            {
                dict.Add(clip.name.ToLower(), clip);
            }
            catch (System.ArgumentException e)
            {
                LogError("Can't add sound [" + clip.name + "]\n" + e);
            }
        }

        //Use minimum because this method search 2 times if no sounds found
        public static AudioClip GetSound(string name)
        {
            // Lowercasing matches the keys used by AddSound. A language clip shadows a shared clip
            // with the same name.
            name = name.ToLower();

            AudioClip clip;
            if (language_sounds.TryGetValue(name, out clip))
                return clip;
            
            if (nonlanguage_sounds.TryGetValue(name, out clip))
                return clip;

            LogError("Sound [" + name + "] not found!");
            return null;
        }

        public static bool TryGetSoundLang(string name, out AudioClip result)
        {
            name = name.ToLower();
            // This checks only the language dictionary and logs nothing on a miss.
            return language_sounds.TryGetValue(name, out result);
        }

        public static bool TryGetSoundNonLang(string name, out AudioClip result)
        {
            name = name.ToLower();
            // This checks only the shared dictionary and logs nothing on a miss.
            return nonlanguage_sounds.TryGetValue(name, out result);
        }

        /// <summary>
        /// Builds a Resources path, for example name "hit", folder "ui", multilanguage, English
        /// gives "Sounds/MultiLanguage/English/ui/hit", then adds the clip under its own name.
        /// </summary>
        [System.Obsolete("Not recommended for use.")]
        public static void LoadSoundByName(string name, bool multilanguage, string folder, string path = "Sounds/") 
        {
            AudioClip clip;
            if (multilanguage)
            {
                path = path + "MultiLanguage/" + Languages.GetLanguage().ToString() + "/";
                if (!string.IsNullOrEmpty(folder))
                {
                    path = path + folder + "/";
                }
                path += name;
                clip = Resources.Load<AudioClip>(path);
            }
            else
            {
                path += "NonLanguage/";
                if (!string.IsNullOrEmpty(folder))
                {
                    path = path + folder + "/";
                }
                path += name;
                clip= Resources.Load<AudioClip>(path);
            }
                    
            AddSound(clip, multilanguage);
        }

        /// <summary>
        /// Every message is prefixed with the class name so it can be filtered in the console.
        /// </summary>
        public static void Log(string message) {
            Debug.Log("LocalizationManager: " + message);
        }

        public static void LogError(string message) {
            Debug.LogError("LocalizationManager: " + message);
        }
    }
}
