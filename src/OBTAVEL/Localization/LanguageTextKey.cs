/*
 * Each time this object is enabled, its Text is filled with the localized string for a free-form
 * key.
 */
using UnityEngine.UI;
using UnityEngine;

namespace OBTAVEL.Localization
{
    [RequireComponent (typeof(Text))]
    public class LanguageTextKey : MonoBehaviour
    {
        public string text_key;
        void OnEnable()
        {
            GetComponent<Text>().text = LocalizationManager.GetString(text_key);
        }
    }
}
