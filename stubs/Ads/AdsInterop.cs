// Stand-in for the ad networks' plug-in (OBTAVEL.ADS.AdsInterop): answers like a device with ads available.
// Banners and native ads are shown/hidden/moved at once; an interstitial or a rewarded video is shown and
// closes a moment later on the engine's unscaled time (a rewarded video completes first). Nothing is shown
// before InitialiseAds or while ads are disabled. Each action prints an "[ads] ..." line.
using System;
using System.Collections;
using UnityEngine;

namespace OBTAVEL.ADS
{
	public static class AdsInterop
	{
		public static event Action OnAdsReady;
		public static event Action OnInterstitialShown;
		public static event Action OnInterstitialClosed;
		public static event Action OnRewardedShown;
		public static event Action OnRewardedClosed;
		public static event Action OnRewardedCompleted;

		/// <summary>The networks are on the device from the start, so OnAdsReady has nothing left to announce.</summary>
		public static bool ads_ready => true;
		public static bool interstitial_shown { get; private set; }
		public static bool rewarded_shown { get; private set; }

		public const float interstitial_seconds = 1f;
		public const float rewarded_seconds = 2f;

		internal static bool initialised;
		static bool enabled;
		static bool banner_on, native_on;
		static AdPosition banner_pos, native_pos;
		static AdSize banner_size, native_size;
		static AdsTimer timer;
		static Coroutine showing;

		public static void InitialiseAds(bool ads_enabled, bool children_tagged, bool for_families, bool non_personalized)
		{
			initialised = true;
			enabled = ads_enabled;
			interstitial_shown = rewarded_shown = banner_on = native_on = false;
			Host.Print("[ads] initialised, ads " + (enabled ? "enabled" : "disabled") + (children_tagged ? ", child-directed" : ""));
		}

		internal static bool Active => initialised && enabled;

		public static void EnableAds()
		{
			enabled = true;
			Host.Print("[ads] ads enabled");
		}

		public static void DisableAds()
		{
			HideBannerAd();
			HideNativeAd();
			enabled = false;
			Host.Print("[ads] ads disabled");
		}

		public static void ShowBannerAd(bool home_ads)
		{
			if (!CanShow("banner")) return;
			banner_on = true;
			Host.Print("[ads] banner shown at " + banner_pos + ", " + banner_size + From(home_ads));
		}

		public static void HideBannerAd()
		{
			if (!banner_on) return;
			banner_on = false;
			Host.Print("[ads] banner hidden");
		}

		public static void RefreshBannerAd(AdPosition pos, AdSize size)
		{
			banner_pos = pos;
			banner_size = size;
			Host.Print("[ads] banner placed at " + pos + ", " + size + (banner_on ? "" : " (not shown)"));
		}

		public static void ShowNativeAd(bool home_ads)
		{
			if (!CanShow("native ad")) return;
			native_on = true;
			Host.Print("[ads] native ad shown at " + native_pos + ", " + native_size + From(home_ads));
		}

		public static void HideNativeAd()
		{
			if (!native_on) return;
			native_on = false;
			Host.Print("[ads] native ad hidden");
		}

		public static void RefreshNativeAd(AdPosition pos, AdSize size)
		{
			native_pos = pos;
			native_size = size;
			Host.Print("[ads] native ad placed at " + pos + ", " + size + (native_on ? "" : " (not shown)"));
		}

		public static bool ShowInterstitialAd(bool home_ads)
		{
			if (interstitial_shown || rewarded_shown || !CanShow("interstitial")) return false;
			interstitial_shown = true;
			Host.Print("[ads] interstitial shown" + From(home_ads));
			OnInterstitialShown?.Invoke();
			showing = Timer().StartCoroutine(After(interstitial_seconds, InterstitialClosed));
			return true;
		}

		/// <summary>Raises the close; interstitial_shown stays true while the listeners run, so they can tell a shown ad from none.</summary>
		public static void InterstitialClosed()
		{
			if (interstitial_shown) Host.Print("[ads] interstitial closed");
			OnInterstitialClosed?.Invoke();
			interstitial_shown = false;
		}

		public static bool ShowRewarded(bool home_ads)
		{
			if (interstitial_shown || rewarded_shown || !CanShow("rewarded video")) return false;
			rewarded_shown = true;
			Host.Print("[ads] rewarded video shown" + From(home_ads));
			OnRewardedShown?.Invoke();
			showing = Timer().StartCoroutine(After(rewarded_seconds, () =>
			{
				Host.Print("[ads] rewarded video completed");
				OnRewardedCompleted?.Invoke();
				RewardedClosed();
			}));
			return true;
		}

		/// <summary>Host side (tests): the player closes the ad on screen before its end; a rewarded video is then not completed.</summary>
		public static void CloseShownAd()
		{
			if (timer != null && showing != null) timer.StopCoroutine(showing);
			showing = null;
			if (interstitial_shown) InterstitialClosed();
			if (rewarded_shown) RewardedClosed();
		}

		static void RewardedClosed()
		{
			Host.Print("[ads] rewarded video closed");
			OnRewardedClosed?.Invoke();
			rewarded_shown = false;
		}

		static bool CanShow(string what)
		{
			if (Active) return true;
			Host.Print("[ads] " + what + " not shown: ads " + (initialised ? "disabled" : "not initialised"));
			return false;
		}

		static string From(bool home_ads)
		{
			return home_ads ? " (home ads)" : "";
		}

		static IEnumerator After(float seconds, Action done)
		{
			for (float t = 0f; t < seconds; t += Time.unscaledDeltaTime)
				yield return null;
			showing = null;
			done();
		}

		static AdsTimer Timer()
		{
			if (timer == null)
			{
				var go = new GameObject("AdsInterop");
				UnityEngine.Object.DontDestroyOnLoad(go);
				timer = go.AddComponent<AdsTimer>();
			}
			return timer;
		}
	}

	/// <summary>The hidden object whose coroutines close the full-screen ads.</summary>
	public class AdsTimer : MonoBehaviour
	{
	}
}
