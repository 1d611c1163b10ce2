using OBTAVEL;
using OBTAVEL.PurchaseDialogue;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Action plugin
    /// </summary>
    public class PurchaseOffer : PurchaseBaseOffer
    {

        /// <summary>
        /// Scene shown after a purchase dialog without ads.
        /// </summary>
        public const Scenes purchase_scene = Scenes.Cabinet;

        /// <summary>
        /// Empty list of scenes after which the purchase dialog may appear.
        /// </summary>
        private readonly Scenes[] purchase_dialogue_after = new Scenes[]
        {
        };

        /// <summary>
        /// Seconds; 60 before the first promotion, then 120 between later ones.
        /// </summary>
        public const float primary_interval = 60f; // interval before showing first promotion
		public const float secondary_interval = 120f; // interval before showing a new promotion

        /// <summary>
        /// No extra gating beyond the base class rules.
        /// </summary>
        protected override bool ExtraConditions(Scenes current_scene, Scenes target_scene)
        {
            return true;
        }

        protected override void OnShowDialog(Scenes current_scene, Scenes target_scene)
        {

        }

        /// <summary>
        /// What scene will be shwon after purchase dialog without ads
        /// </summary>
        public override Scenes OfferScene()
        {
            return purchase_scene;
        }

        public override Scenes[] ScenesList()
        {
            return purchase_dialogue_after;
        }
    }
}
