/*
 * Each time this object is enabled, its Text shows the localized string whose key is the chosen
 * alias name.
 */
using UnityEngine.UI;
using UnityEngine;

namespace OBTAVEL.Localization
{
    [RequireComponent (typeof(Text))]
    public class LanguageText : MonoBehaviour
    {
    
        public AliasNames alias;
        void OnEnable()
        {
            // The key is the enum member's name, so renaming a member changes which string is
            // looked up.
            GetComponent<Text>().text = LocalizationManager.GetString(alias.ToString());
        }
        
        public enum AliasNames
        {
            play_btn,
            disable_ads_btn,
            more_games_btn,
            rate_btn,
            game_label,
            exit_label,
            best_score,
            score,
            achievements,
            loc_complete,
            loc_achievements,
            loc_more_games,
            loc_supermarket,
            loc_aircontroller,
            loc_online_games,
            loc_luntik,
            loc_ivan,
            loc_soccer,
        }
    }
}
