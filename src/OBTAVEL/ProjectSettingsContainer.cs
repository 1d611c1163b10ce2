/*
 * Holds project settings as a ScriptableObject asset: product SKUs, ad provider IDs and order,
 * analytics IDs, debug flags, ad delays, scene loading and splash options, screen options and
 * localization. Several properties return the Android fields themselves, so products_SKU,
 * ads_provider_settings, providers_order and windows_analytics_id share their values and arrays
 * with the Android ones.
 */
using System;
using UnityEngine;
using OBTAVEL.ADS;
using OBTAVEL.IAP;
using OBTAVEL.Localization;
using UnityEngine.Serialization;

namespace OBTAVEL{
    public class ProjectSettingsContainer : ScriptableObject{
        public string public_key = string.Empty;
        public ProductProperties[] android_products_SKU =
        {
            new ProductProperties(Products.SKU_ADMOB, "admob", ProductType.NonConsumable),
        };
        public ProductProperties[] products_SKU{
            get { return android_products_SKU; }
        }

        public Products[] ads_related_products ={
            Products.SKU_ADMOB
        };

        public string android_analytics_id = string.Empty;
        public string ios_analytics_id = string.Empty;
        public string windows_analytics_id{
            get { return android_analytics_id; }
        }
        /// <summary>
        /// Pairs a provider parameter name with its value; paramIndex caches where that name sits
        /// in a ProviderParams lookup. Data serialized under the old field name "param" is loaded
        /// into the int paramIndex, which is why RestoreObsolete can rebuild a name from an index.
        /// </summary>
        [Serializable]
        public class ProviderSettings{
            [FormerlySerializedAs("param")]
            public int paramIndex;
            public string param;
            public string value;

            public ProviderSettings(string _param, string _value){
                param = _param;
                value = _value;
                // -1 marks an index that has not been resolved.
                paramIndex = -1;
            }

            /// <summary>
            /// If a name is stored, only its index is looked up again. Otherwise an old index above
            /// -1 is turned into a name by FromObsoleteOrder and then resolved against the current
            /// providerParams; for example empty param and paramIndex 2 give param =
            /// FromObsoleteOrder(2). With an empty name and -1 nothing changes. param must not be
            /// null, since its Length is read first.
            /// </summary>
            public void RestoreObsolete(ProviderParams providerParams){
                if (param.Length > 0){
                    paramIndex = providerParams[param];
                }
                else{
                    if (paramIndex > -1){
                        param = ProviderParams.FromObsoleteOrder(paramIndex);
                        paramIndex = providerParams[param];
                    }
                }
            }
        }
        public ProviderSettings[] android_provider_settings = new ProviderSettings[]{
            new ProviderSettings("NEATPLUG_BANNER_ID", "DEMO"),
            new ProviderSettings("NEATPLUG_INTERSTITIAL_ID", "DEMO"),
            new ProviderSettings("HOMEADS_INTERSTITIAL_ID", "HOME")
        };

        public ProviderSettings[] ads_provider_settings{
            get{ return android_provider_settings; }
        }

        public AdNetwork[] android_providers_order ={
            AdNetwork.NeatPlug,AdNetwork.HomeAds
        };
        public AdNetwork[] providers_order{
            get{ return android_providers_order; }
        }

        public bool ads_manager_debug;
        public bool manager_google_debug;
        public bool billing_manager_debug;
        public bool analytics_manager_debug;

        public float ads_interstitial_delay = 30f;

        public float ads_rewarded_vidoe_delay;

        public bool async_load = true;
        public float splash_duration = 2f;
        public float transition_duration = 0.5f;
        /// <summary>
        /// Empty by default, so no splash scenes are listed unless the asset sets some.
        /// </summary>
        public Scenes[] splash_scenes = new Scenes[0];
        public Scenes first_scene = Scenes.MainMenu;
        public SceneLoader.TransitionMethod transition_method = SceneLoader.TransitionMethod.Tween;

        public bool never_sleep_screen;

        public bool portrait_orientation_only;

        public TextFormat locale_text_format;
        public Languages.Language[] available_languages =
        {
            Languages.Language.English,
            Languages.Language.French,
            Languages.Language.Portuguese,
            Languages.Language.Russian,
            Languages.Language.Spanish
        };

        public string locale_text_path = "LanguageText/Text";
    }

}
