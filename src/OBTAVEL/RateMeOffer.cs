using OBTAVEL;
using RateMePlugin;
using UnityEngine;

namespace OBTAVEL
{

    /// <summary>
    /// A class that preows specified dialog and diverts current scene (if needed)
    /// </summary>
    public class RateMeOffer : RataMeBaseOffer
    {

        /// <summary>
        /// "Give feedback" dialog is shwon once per curtain number of launched games
        /// </summary>
        private const int rate_us_interval = 3;
        /// <summary>
        /// Dialog is considered only after leaving the scenes in rate_me_after_end.
        /// </summary>
        public const Scenes rateme_scene = Scenes.RateMeScene;
        /// <summary>
        /// At least 60 seconds must pass between two rate-me dialogs.
        /// </summary>
        public const float time_interval = 60f; // interval in seconds which allowed between rate me dialogs

        public readonly Scenes[] rate_me_after_end = new Scenes[] { Scenes.Accident }; // после окончания игры


        protected override bool ExtraConditions(Scenes current_scene, Scenes target_scene)
        {
            return true;
        }

        protected override void OnShowDialog(Scenes current_scene, Scenes target_scene)
        {

        }

        public override Scenes[] ScenesList()
        {
            return rate_me_after_end;
        }

        public override Scenes OfferScene()
        {
            return Scenes.RateMeScene;
        }

    }
}
