using OBTAVEL;
using System.Collections.Generic;

namespace OBTAVEL
{
    /// <summary>
    /// Base class for all marketing offers, such as ADS, purchases, rateme dialogues etc...
    /// Use 'OffersManager.AddOffer(IMyClassOffer)' to register your offer
    /// </summary>
    public interface ISceneOffer
    {

        /// <summary>
        /// Offer universal sort order
        /// offers are tried from the largest value to the smallest
        /// </summary>
        int priority { get; }

        /// <summary>
        /// the entire offer should be avoided?
        /// offer configured by EDITOR could be hidden temporarly
        /// </summary>
        /// <returns> yep </returns>
        bool IsEmpty();

        /// <summary>
        ///  Try show Indivisible, you can prepare it before show
        /// </summary>
        /// <param name="current_scene"></param>
        /// <param name="target_scene"> this scene was intented but couldn't be shown yet because of extra offer</param>
        /// <returns> is divert to other scene request completely handled </returns>
        OfferReply TryShow(Scenes current_scene, Scenes target_scene);

        /// <summary>
        /// Scene that mean choosen by this offer (None if doesn't divert to other scene)
        /// </summary>
        /// <returns></returns>
        Scenes OfferScene();

    }

    //submit scene
    public enum OfferReply
    {
        Skipped,
        /// <summary>
        /// This mean that target_scene has not beeen shown completely,
        /// scene specified by Offer should be shown instead
        /// </summary>
        ShownNoAds,
        /// <summary>
        /// Indivisible offer, that mean target scene has not beeen shown
        /// and scene specified by Offer should be shown asap
        /// </summary>
        ShowWithAds
    }

    /// <summary>
    ///  A static helper class for offer management
    /// </summary>
    public static class OffersManager
    {

        static List<ISceneOffer> offers = new List<ISceneOffer>()
        {

            new InterstitialAdsOffer(),

            new PurchaseOffer(),

            new RateMeOffer(),

            new SleeplessSceneOffer()

        };

        /// <summary>
        /// Suspended scene until a dialog ad is hiding.
        /// </summary>
        public static Scenes suspendedScene = Scenes.None;

        /// <summary>
        /// Duplicate registration of the same instance is ignored.
        /// </summary>
        public static void AddOffer(ISceneOffer offer)
        {
            if (!offers.Contains(offer))
            {
                offers.Add(offer);
            }
        }

        public static void RemoveOffer(ISceneOffer offer)
        {
            offers.Remove(offer);
        }

        /// <summary>
        /// Removes every offer of type T, iterating backwards so RemoveAt does not skip elements.
        /// </summary>
        public static void RemoveOffer<T>() where T : ISceneOffer
        {
            for (int i = offers.Count - 1; i >= 0; i--)
            {
                if (offers[i] is T)
                {
                    offers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns the first match, or null/default when no offer of type T is registered.
        /// </summary>
        public static T Find<T>() where T :ISceneOffer
        {
            for (int i = 0; i < offers.Count; i++)
            {
                if(offers[i] is T)
                {
                    return (T)offers[i];
                }
            }

            return default(T);
        }

        /// <summary>
        /// Offers are sorted ascending and walked from the end, so the highest priority is tried
        /// first: sleepless screen (int.MaxValue) before interstitial ads (-300).
        /// </summary>
        public static OfferReply ShowOffers(Scenes current_scene, Scenes target_scene)
        {
            if (offers.Count > 0) {

				offers.Sort(SortByPriority);

				for (int i = offers.Count - 1; i >= 0; i--)
				{
					// Empty offers are skipped, not removed: one may be hidden only for now and is
					// tried again on later transitions.
					if(offers[i].IsEmpty())
					{
						continue;
					} 
					OfferReply reply = offers[i].TryShow(current_scene, target_scene);

					switch (reply)
					{

						case OfferReply.ShowWithAds:
							// The ad shows the offer scene directly, so there is nothing to
							// resume.
							suspendedScene = Scenes.None;
							return reply;

						case OfferReply.ShownNoAds:
							// The intended scene is remembered so it can be shown once the offer's
							// own scene closes.
							suspendedScene = target_scene;
							return reply;
						
					}
				}

			}

			// Also cleared when no offer handled the transition.
			suspendedScene = Scenes.None;
            return OfferReply.Skipped;

        }

        static int SortByPriority(ISceneOffer x, ISceneOffer y)
        {
            return x.priority.CompareTo(y.priority);
        }

    }
}
