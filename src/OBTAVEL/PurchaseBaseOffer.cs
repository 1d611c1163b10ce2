using System.Reflection;
using OBTAVEL;
using UnityEngine;

namespace OBTAVEL.PurchaseDialogue
{
    /// <summary>
    /// The purchase dialogue offer: leaving one of its scenes, primary_interval seconds after the
    /// start and then secondary_interval seconds after the last time (both constants of the offer
    /// class), it shows its own scene instead of the target.
    /// </summary>
    public abstract class PurchaseBaseOffer : ISceneOffer
    {
        float last_shown_time = -1f;

        public int priority
        {
            get { return 0; }
        }

        public bool IsEmpty()
        {
            return ScenesList().Length == 0;
        }

        public OfferReply TryShow(Scenes current_scene, Scenes target_scene)
        {
            if (System.Array.IndexOf(ScenesList(), current_scene) < 0 || !ExtraConditions(current_scene, target_scene))
                return OfferReply.Skipped;

            bool first = last_shown_time < 0f;
            float since = first ? Time.unscaledTime : Time.unscaledTime - last_shown_time;
            if (since < Constant(first ? "primary_interval" : "secondary_interval"))
                return OfferReply.Skipped;

            last_shown_time = Time.unscaledTime;
            OnShowDialog(current_scene, target_scene);
            SceneLoader.ShowScene(OfferScene(), OBTAVELSettings.settings.transition_method);
            return OfferReply.ShownNoAds;
        }

        /// <summary>
        /// A constant that the offer class declares.
        /// </summary>
        float Constant(string name)
        {
            return (float)GetType().GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        public abstract Scenes OfferScene();

        public abstract Scenes[] ScenesList();

        protected abstract bool ExtraConditions(Scenes current_scene, Scenes target_scene);

        protected abstract void OnShowDialog(Scenes current_scene, Scenes target_scene);
    }
}
