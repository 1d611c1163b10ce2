/*
 * Defines scene-transition offers for OffersManager, which sorts offers and tries them from the
 * highest priority to the lowest. The sleepless offer has priority int.MaxValue, so it always runs
 * first. It sets the screen sleep timeout from the target scene and returns Skipped, so the other
 * offers still get a turn. The interstitial offer, at priority -300, runs after every offer with a
 * higher priority. It returns ShowWithAds when an ad is shown, which stops the loop in
 * OffersManager and clears suspendedScene.
 */
using UnityEngine;


namespace OBTAVEL {
    public abstract class SleeplessSceneBaseOffer : ISceneOffer
    {
        public int priority
        {
            get
            {
                return int.MaxValue;
            }
        }

        public virtual bool IsEmpty()
        {
            // When this is true, OffersManager skips the offer, so the sleep timeout stays as it
            // is.
            return ScenesList().Length == 0 || OBTAVELSettings.settings.never_sleep_screen;
        }

        public virtual OfferReply TryShow(Scenes current_scene, Scenes target_scene)
        {
            // Only a real scene change updates the timeout. Reloading the current scene keeps the
            // current setting.
            if (target_scene != current_scene)
            {
                if (IsSleplessScene(target_scene))
                {
                    Screen.sleepTimeout = SleepTimeout.NeverSleep;
                }
                else
                { 
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                }
            }

            // The offer always returns Skipped, so it never ends the offer loop.
            return OfferReply.Skipped;
        }

        public bool IsSleplessScene(Scenes scene)
        {
            Scenes[] scenes = ScenesList();
            for (int i = 0; i < scenes.Length; i++)
            {
                if(scene == scenes[i])
                {
                    return true;
                }
            }
            return false;
        }

        public Scenes OfferScene()
        {
            return Scenes.None;
        }

        public abstract Scenes[] ScenesList();
    }


    public class SleeplessSceneOffer : SleeplessSceneBaseOffer
    {
        //не гаснущий экран
		public readonly Scenes[] slepless_scenes = new Scenes[]{Scenes.Accident, Scenes.Cabinet, Scenes.Lift};

        public override Scenes[] ScenesList()
        {
            return slepless_scenes;
        }

    }

    public abstract class InterstitialAdsBaseOffer : ISceneOffer
    {
        public int priority
        {
            get
            {
                return -300; 
            }
        }

        public bool IsEmpty()
        {
            // The offer is never empty. Scene filtering happens in TryShow, based on the scene
            // being left.
            return false;

        }

        public virtual OfferReply TryShow(Scenes current_scene, Scenes target_scene)
        {
            Scenes[] scenes = ScenesList();

            for (int i = 0; i < scenes.Length; i++)
            {
                // No ad is shown when leaving a listed scene. For example, going from MainMenu to
                // any other scene returns Skipped here.
                if(scenes[i] == current_scene)
                {
                    return OfferReply.Skipped;
                }
            }

            if (ManagerGoogle.ShowInterstitial(false, false))
            {
                OnShowDialog(current_scene, target_scene);
                // OnShowDialog runs only after ShowInterstitial has reported true.
                return OfferReply.ShowWithAds;
            }

            return OfferReply.Skipped;
        }
        
        public Scenes OfferScene()
        {
            return Scenes.None;
        }

        protected abstract void OnShowDialog(Scenes current_scene, Scenes target_scene);

        public abstract Scenes[] ScenesList();

    }

    public class InterstitialAdsOffer : InterstitialAdsBaseOffer  {

        /// <summary>
        /// Lists the scenes that are left without an interstitial ad. The array is matched against
        /// current_scene.
        /// </summary>
        public static Scenes[] not_allowed_interstitial = new Scenes[]
		{
            Scenes.None,
            Scenes.MainMenu,
            Scenes.RateMeScene,
            Scenes.HomeADSBox
        };

        public override Scenes[] ScenesList()
        {
            return not_allowed_interstitial;
        }

        protected override void OnShowDialog(Scenes current_scene, Scenes target_scene)
        {
            
        }
    }

}
