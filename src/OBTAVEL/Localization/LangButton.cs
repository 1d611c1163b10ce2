/*
 * Shows the current language's icon on this Image and keeps it updated through
 * Languages.OnLangChange. Icons come from lang_array, and each sprite's name must equal a
 * Languages.Language member name. ParseIcons maps each language to its sprite index. SpawnToggles,
 * run from the context menu, rebuilds one toggle per mapped language under toggles_parrent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL.Localization
{
    [RequireComponent (typeof(Image))]
    public class LangButton : MonoBehaviour
    {
        public Sprite[] lang_array;
        Dictionary<Languages.Language, int> lang_icons;
        Image img;

        public Transform toggles_parrent;
        public GameObject toggle_prefab;

        [ContextMenu("SpawnAllToggles")]
        void SpawnToggles()
        {
            if(toggles_parrent != null && toggle_prefab != null)
            {
                // From the context menu Awake may not have run, so the icon map is built on
                // demand.
                if(lang_icons == null)
                    ParseIcons();
                
                // Children are destroyed from the last index down because each removal shifts the
                // ones after it.
                for (int i = toggles_parrent.childCount-1; i >= 0; i--)
                {
                    DestroyImmediate(toggles_parrent.GetChild(i).gameObject);
                }

                var tg = toggles_parrent.GetComponent<ToggleGroup>();

                foreach (var lang in lang_icons)
                {
                    var toggle_object = Instantiate(toggle_prefab);

                    toggle_object.name = lang.Key.ToString();
                    toggle_object.transform.SetParent(toggles_parrent);
                    toggle_object.transform.localScale = Vector3.one;

                    var tgl = toggle_object.GetComponent<Toggle>();
                    if (tgl != null)
                    {
                        var icon = tgl.targetGraphic as Image;
                        if (icon != null)
                        {
                            icon.sprite = GetLangSprite(lang.Key);
                        }
                        var lang_toggle = toggle_object.GetComponent<LangToggle>();
                        if (lang_toggle != null)
                        {
                            lang_toggle.lang = lang.Key;
                        }

                        if(tg != null)
                        {
                            tgl.group = tg;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Awake builds the map before OnEnable needs it for SetSprite.
        /// </summary>
        void Awake()
        {
            img = GetComponent<Image>();
            ParseIcons();
        }

        void ParseIcons()
        {
            lang_icons = new Dictionary<Languages.Language, int>();
            for (int i = 0; i < lang_array.Length; i++)
            {
                if (lang_array[i] != null)
                {
                    // Enum.Parse throws if a sprite name is not a language member name. Null slots
                    // are skipped but still use up an index.
                    var lang = (Languages.Language)System.Enum.Parse(typeof(Languages.Language), lang_array[i].name);
                    if (!lang_icons.ContainsKey(lang))
                    {
                        // For a duplicate language the first sprite wins and later ones are only
                        // logged.
                        lang_icons.Add(lang, i);
                    }
                    else
                    {
                        Debug.Log("Key duplicate " + lang.ToString() + " icon name : " + lang_array[i].name);
                    }
                }
            }  
        }

        void OnEnable()
        {
            var current_lang = Languages.GetLanguage();
            SetSprite(current_lang);
            // The handler is removed again in OnDisable, so a disabled button stops reacting to
            // language changes.
            Languages.OnLangChange += SetSprite;
        }

        void OnDisable()
        {
            Languages.OnLangChange -= SetSprite;
        }

        void SetSprite(Languages.Language lang)
        {
            // An unmapped language leaves the previous sprite in place.
            if (lang_icons.ContainsKey(lang))
            {
                img.sprite = GetLangSprite(lang);   
            }
        }

        Sprite GetLangSprite(Languages.Language lang)
        {
            Sprite s = null;
            if (lang_icons.ContainsKey(lang))
            {
                s = lang_array[lang_icons[lang]];
            }
            
            // Returns null, after logging, when no icon is mapped.
            if (s == null)
            {
                Debug.Log("No lang icon for " + lang.ToString());
            }

            return s;
        }
    }
}
