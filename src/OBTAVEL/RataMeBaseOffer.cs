using System.Reflection;
using OBTAVEL;
using UnityEngine;

namespace RateMePlugin
{
    /// <summary>
    /// The "rate me" dialogue offer: leaving one of its scenes, once every rate_us_interval games
    /// and at least time_interval seconds after the last time (both constants of the offer class),
    /// it shows its own scene instead of the target.
    /// </summary>
    public abstract class RataMeBaseOffer : ISceneOffer
    {
        const string games_pref = "RateMeGames";

        float last_shown_time = -1f;

        public int priority
        {
            get { return 100; }
        }

        public bool IsEmpty()
        {
            return ScenesList().Length == 0;
        }

        public OfferReply TryShow(Scenes current_scene, Scenes target_scene)
        {
            if (System.Array.IndexOf(ScenesList(), current_scene) < 0 || !ExtraConditions(current_scene, target_scene))
                return OfferReply.Skipped;

            // Each game ended in a listed scene counts, shown or not.
            int games = PlayerPrefs.GetInt(games_pref, 0) + 1;
            PlayerPrefs.SetInt(games_pref, games);
            NextFrameCall.SavePrefs();

            bool time_passed = last_shown_time < 0f || Time.unscaledTime - last_shown_time >= Constant<float>("time_interval");
            if (games % Constant<int>("rate_us_interval") != 0 || !time_passed)
                return OfferReply.Skipped;

            last_shown_time = Time.unscaledTime;
            OnShowDialog(current_scene, target_scene);
            SceneLoader.ShowScene(OfferScene(), OBTAVELSettings.settings.transition_method);
            return OfferReply.ShownNoAds;
        }

        /// <summary>
        /// A constant that the offer class declares.
        /// </summary>
        T Constant<T>(string name)
        {
            return (T)GetType().GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        public abstract Scenes OfferScene();

        public abstract Scenes[] ScenesList();

        protected abstract bool ExtraConditions(Scenes current_scene, Scenes target_scene);

        protected abstract void OnShowDialog(Scenes current_scene, Scenes target_scene);
    }
}
