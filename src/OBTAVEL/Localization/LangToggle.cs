/*
 * Language-selection toggle for one language. Awake deactivates it when that language is
 * unavailable. Start checks it if it matches the current language.
 */
using UnityEngine;

namespace OBTAVEL.Localization
{
    public class LangToggle : ToggleButton
    {
        public Languages.Language lang;

        bool initialized = false;
        
        protected override void OnValueChanged(bool param)
        {
            // Only switching on, and only after Start, changes the language.
            if (initialized && param == true)
            {
                SetLanguage();
            }
        }

        protected override void Awake()
        {
            if (!Languages.IsAvailable(lang))
            {
                gameObject.SetActive(false);
            }
            else
            {
                base.Awake();
            }          
        }

        void SetLanguage()
        {
            Languages.SetLanguage(lang);
        }

        void Start()
        {
            if(Languages.GetLanguage() == lang)
            {
                SetToggle(true);
            }
            // This is set after SetToggle, so a value change raised by that call does not re-set
            // the language.
            initialized = true;
        }
    }
}
