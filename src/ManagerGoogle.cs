/*
 * Wraps AdsInterop in a static facade for banner, native, interstitial and rewarded ads.
 * AwakeStatic subscribes to AdsInterop and the external-links manager, then runs Init at once if
 * ads are ready, or later through OnAdsReady. The enabled flag is stored in PlayerPrefs and
 * decides whether show and refresh calls reach AdsInterop. Showing the small banner hides the
 * native one and the other way round. The visibility flags keep the requested state, so an
 * external-links overlay can hide both and later restore the right one. Interstitial and rewarded
 * ads are limited by the time since each was last shown.
 */
using System;
using UnityEngine;
using OBTAVEL;
using OBTAVEL.ADS;

public static class ManagerGoogle
{

    static public event Action<bool> OnAdsEnabled;
    /// <summary>
    /// These events only forward subscriptions to AdsInterop, so handlers attach straight to its
    /// events and nothing is stored here.
    /// </summary>
    static public event Action OnInterstitialShown
    {
        add => AdsInterop.OnInterstitialShown += value;
        remove => AdsInterop.OnInterstitialShown -= value;
    }
    static public event Action OnInterstitialClosed
    {
        add => AdsInterop.OnInterstitialClosed += value;
        remove => AdsInterop.OnInterstitialClosed -= value;
    }
    static public event Action OnRewardedShown
    {
        add => AdsInterop.OnRewardedShown += value;
        remove => AdsInterop.OnRewardedShown -= value;
    }
    static public event Action OnRewardedClosed
    {
        add => AdsInterop.OnRewardedClosed += value;
        remove => AdsInterop.OnRewardedClosed -= value;
    }
    static public event Action OnRewardedComplete
    {
        add => AdsInterop.OnRewardedCompleted += value;
        remove => AdsInterop.OnRewardedCompleted -= value;
    }

    /// <summary>
    /// Both timestamps are in Time.time seconds. Starting at 0, the first interstitial needs
    /// Time.time to reach the configured delay unless it is forced.
    /// </summary>
    static float last_interstitial_time = 0;
    static float last_rewarded_time = 0;
    static bool banner_use_home_ads = false;
    static bool native_use_home_ads = false;
    static bool external_link_present = false;
    static bool banner_visible = false;
    static bool native_visible = false;
    static bool ads_enabled = true;

    static Action on_rewarded_successful;
    static Action on_rewarded_fail;

    static AdPosition banner_pos = AdPosition.Bottom_Centered;
    static AdPosition native_pos = AdPosition.Bottom_Centered;
    static AdSize banner_size = AdSize.Standard_banner_320x50;
    static AdSize native_size = AdSize.Native_banner_minimal_320x80;

    /// <summary>
    /// Read from the settings asset on every access, so a changed delay takes effect at the next
    /// check.
    /// </summary>
    static float interstitial_time => OBTAVELSettings.settings.ads_interstitial_delay;
    static float rewarded_time => OBTAVELSettings.settings.ads_rewarded_vidoe_delay;

    const bool children_tagged = true;
    const bool for_families = false;
    const bool non_personalized = false;
    const bool single_ad_mode = true;
    const string purchased_data_pref = "AdmobDisabled";


    /// <summary>
    /// Registers the handlers first, so an OnAdsReady raised later still reaches Init when ads are
    /// not ready yet.
    /// </summary>
    [AwakeStatic]
    public static void AwakeStatic()
    {
        AwakeStaticAttribute.Done(typeof(ManagerGoogle));
        Subscribe();
        if (AdsInterop.ads_ready)
            Init();
    }

    // Инициализация переменных
    static void Init()
    {
        LogMessage("Initializing");
        // On other platforms the stored preference is ignored and ads_enabled keeps its current
        // value, which starts as true.
        if (Application.isEditor || Application.isMobilePlatform)
        {
            if ( PlayerPrefs.HasKey( purchased_data_pref ) )
            {
                // A stored 0 means ads are on and any other value means off, matching what
                // SetAdsEnabled writes.
                ads_enabled = PlayerPrefs.GetInt( purchased_data_pref ) == 0;
            }
            else
            {
                ads_enabled = true;
            }
        }
        AdsInterop.InitialiseAds(IsAdmobEnabled(), children_tagged, for_families, non_personalized);

        // Pushes the saved positions and sizes to AdsInterop. Each refresh does nothing there
        // while ads are disabled.
        RefreshSmallBanner(banner_pos, banner_size);
        RefreshNativeBanner(native_pos, native_size);
    }

    static void LogMessage(string message)
    {
        if (OBTAVELSettings.settings.manager_google_debug) Debug.Log("ManagerGoogle: " + message);
    }

    static void Subscribe()
    {
        AdsInterop.OnAdsReady += Init;
        AdsInterop.OnInterstitialClosed += InterstitialClosed;
        AdsInterop.OnRewardedClosed += RewardedClosed;
        AdsInterop.OnRewardedCompleted += RewardedComplete;

        ExternalLinksManager.OnExternalLinksVisible += ExternalLinkPresent;
    }

    static void Unsubscribe()
    {
        AdsInterop.OnAdsReady -= Init;
        AdsInterop.OnInterstitialClosed -= InterstitialClosed;
        AdsInterop.OnRewardedClosed -= RewardedClosed;
        AdsInterop.OnRewardedCompleted -= RewardedComplete;

        ExternalLinksManager.OnExternalLinksVisible -= ExternalLinkPresent;
    }

    static void ExternalLinkPresent(bool param)
    {
        // The overlay hides both banners without clearing their visibility flags. When it closes,
        // the native banner wins if both flags are set, and it comes back with its remembered
        // home-ads choice.
        external_link_present = param;
        if (param)
        {
            HideNativeBanner(false);
            HideSmallBanner(false);
        }
        else
        {
            if (native_visible)
            {
                ShowNativeBanner(native_use_home_ads);
            }
            else
            {
                if (banner_visible) ShowSmallBanner(banner_use_home_ads);
            }
        }
    }

    static void InterstitialClosed()
    {
        // Reset interstitial timer
        LogMessage("InterstitialClosed");
        // The timer restarts only when AdsInterop reports the interstitial as shown, so a close
        // without a show does not delay the next one.
        if (AdsInterop.interstitial_shown)
            ResetLastInterstitialTime();
    }

    static void RewardedComplete()
    {
        LogMessage("RewardedVideoComplete");
        // The success callback runs at most once. Clearing the fail callback as well means a later
        // RewardedClosed will not report failure for the same video.
        if (on_rewarded_successful != null)
        {
            on_rewarded_successful();
            on_rewarded_successful = null;
        }
        on_rewarded_fail = null;
    }

    static void RewardedClosed()
    {
        LogMessage("RewardedVideoClosed");
        // Reset rewarded timer
        if (AdsInterop.rewarded_shown)
            ResetLastRewardedTime();

        // if rewarded video was closed with fail, then fail
        if (on_rewarded_fail != null)
        {
            // The fail callback is still set only if completion did not arrive first. Either way
            // both callbacks are cleared, so the next request starts empty.
            on_rewarded_fail();
            on_rewarded_fail = null;
        }

        on_rewarded_successful = null;
    }

    static void SetAdsEnabled(bool param, bool save = true, bool announce = true)
    {
        ads_enabled = param;
        if (save)
        {
            // Writes 0 for enabled and 1 for disabled, and asks NextFrameCall to save the
            // preferences.
            PlayerPrefs.SetInt(purchased_data_pref, ads_enabled ? 0 : 1);
            NextFrameCall.SavePrefs();
        }
        if (announce)
        {
            // With announce set, AdsInterop is switched on or off before OnAdsEnabled listeners
            // are told the new state.
            if (ads_enabled) AdsInterop.EnableAds();
            else AdsInterop.DisableAds();

            OnAdsEnabled?.Invoke(ads_enabled);
        }
    }

    public static bool GetBannerVisible()
    {
        return banner_visible && !external_link_present;
    }

    public static void DisableAdmob()
    {
        SetAdsEnabled(false, true, true);
    }

    public static void EnableAdmob()
    {
        SetAdsEnabled(true, true, true);
    }

    public static Vector2 GetBannerSizeInPX()
    {
        // Returns zero when the banner is hidden, covered by the external-links overlay, or when
        // ads are disabled.
        if (GetBannerVisible() && IsAdmobEnabled()) return AdSize.ConvertToPixels(banner_size);
        return Vector2.zero;
    }

    public static AdSize GetAdSize()
    {
        return banner_size;
    }

    public static AdPosition GetAdPos()
    {
        return banner_pos;
    }

    public static AdSize GetNativeSize()
    {
        return native_size;
    }

    public static AdPosition GetNativePos()
    {
        return native_pos;
    }

    /// <summary>
    /// The true argument makes any call to this member a compile error.
    /// </summary>
    [Obsolete("Now this setting open in OBTAVEL Settings Windows - ADS", true)]
    public static void SetInterstitialInterval(float val)
    {
    }

    [Obsolete("Now this setting open in OBTAVEL Settings Windows - ADS", true)]
    static void UpdateRewardedTime(float val)
    {
    }

    public static void ResetLastInterstitialTime()
    {
        last_interstitial_time = Time.time;
    }

    public static void ResetLastRewardedTime()
    {
        last_rewarded_time = Time.time;
    }

    public static bool IsAdmobEnabled()
    {
        return ads_enabled;
    }

    static bool GetSrcReady(AdEventsListener.EventSource src)
    {
        // In the editor every ad source counts as ready, so readiness checks always pass there.
        return (Application.isEditor || AdEventsListener.GetSrcReady(src));
    }

    public static bool IsBannerReady()
    {
        return GetSrcReady(AdEventsListener.EventSource.Banner);
    }

    // Скрыть рекламу в нижней части экрана (banner)
    public static void HideSmallBanner(bool save_state = true)
    {
        LogMessage("Hide banner");
        // Passing false hides the banner but keeps banner_visible, so it can be restored later, as
        // ExternalLinkPresent does.
        if (save_state == true) banner_visible = false;
        AdsInterop.HideBannerAd();
    }

    // Показать рекламу в нижней части экрана (banner)
    public static void ShowSmallBanner(bool show_home_ads = false, AdPosition ad_pos = AdPosition.Undefined)
    {
        banner_use_home_ads = show_home_ads;
        // Hiding the native banner here also clears native_visible, so it is not restored when the
        // overlay closes.
        if (native_visible)
        {
            LogMessage("Single Ad Mode: Hiding NativeBanner");
            HideNativeBanner();
        }
        if (IsAdmobEnabled())
        {
            // The flag is set even while the overlay is up, so the banner appears once
            // ExternalLinkPresent(false) runs.
            banner_visible = true;
            if (!external_link_present)
            {
                LogMessage("Show banner, external_link_present = " + external_link_present);
                // AdPosition.Undefined keeps the previous position. Any other value is stored and
                // refreshed before the banner is shown.
                if (ad_pos != AdPosition.Undefined) RefreshSmallBanner(ad_pos, banner_size);
                AdsInterop.ShowBannerAd(show_home_ads);
            }
        }
    }

    public static void RefreshSmallBanner(AdPosition ad_pos, AdSize ad_size)
    {
        banner_pos = ad_pos;
        banner_size = ad_size;

        if (IsAdmobEnabled())
            AdsInterop.RefreshBannerAd(banner_pos, banner_size);
    }

    // Native Banner
    public static bool IsNativeReady()
    {
        return GetSrcReady(AdEventsListener.EventSource.Native);
    }

    public static void HideNativeBanner(bool save_state = true)
    {
        LogMessage("Hide native");
        if (save_state == true) native_visible = false;
        AdsInterop.HideNativeAd();
    }

    public static void ShowNativeBanner(bool show_home_ads = false)
    {
        native_use_home_ads = show_home_ads;
        if (banner_visible)
        {
            LogMessage("Single Ad Mode: Hiding SmallBanner");
            HideSmallBanner();
        }
        if (IsAdmobEnabled())
        {
            native_visible = true;
            if (!external_link_present)
            {
                LogMessage("Show native");
                AdsInterop.ShowNativeAd(show_home_ads);
            }
        }
    }

    public static void RefreshNativeBanner(AdPosition ad_pos, AdSize ad_size)
    {
        native_pos = ad_pos;
        native_size = ad_size;

        if (IsAdmobEnabled())
            AdsInterop.RefreshNativeAd(native_pos, native_size);
    }

    // INTERSTITIAL

    // Проверка возможности показа полноэкранной рекламы Editor/Settings/ManagerGoogle
    public static bool IsInterstitialReady()
    {
        return GetSrcReady(AdEventsListener.EventSource.Interstitial);
    }

    // Определяет время прошло или нет для запуска полноэкранной рекламы
    public static bool IsInterDelayPassed()
    {
        // With a delay of 30 and a last show at 100, this returns false at 120 and true from 130
        // on.
        return (Time.time - last_interstitial_time) >= interstitial_time;
    }

    public static void ShowInterstitial()
    {
        ShowInterstitial(false, false);
    }

    public static bool ShowInterstitial(bool show_home_ads, bool force_show = false)
    {
        if (IsAdmobEnabled())
        {
            if (force_show || IsInterDelayPassed())
            {

                LogMessage("Show interstitial show_home_ads=" + show_home_ads);
                // Returns true only if ads are enabled, the delay has passed or the show is
                // forced, and AdsInterop reports that it showed the ad.
                if (AdsInterop.ShowInterstitialAd(show_home_ads)) return true;

            }
            else
            {
                LogMessage("It not time to show interstitial, now=" + Time.time + " last=" + last_interstitial_time);
            }
        }
        // клиент будет считать, что закрыл ее
        AdsInterop.InterstitialClosed();
        // This path is also reached when AdsInterop fails to show an ad even though every check
        // passed.
        return false;
    }

    [Obsolete("Renamed to ShowInterstitial")]
    public static void ShowFullscreenBanner(bool show_home_ads = false, bool force_show = false)
    {
        ShowInterstitial(show_home_ads, force_show);
    }

    public static bool IsDisplayedInterstitial()
    {
        return AdsInterop.interstitial_shown;
    }

    // Determine has rewarded video ads loaded.
    public static bool IsRewardedReady()
    {
        return GetSrcReady(AdEventsListener.EventSource.Rewarded);
    }

    // Определяет прошло ли время для запуска ревард видео
    public static bool IsRewardedDelayPassed()
    {
        return ((Time.time - last_rewarded_time) >= rewarded_time);
    }

    // Показать ревард видосик (без проверки паузы подгрузки)
    public static void ShowRewardedVideoAd(bool show_home_ads = false, bool ignore_delay = false)
    {
        // Does not check readiness and registers no callbacks, so the caller hears about the
        // result only through the public rewarded events.
        if (ignore_delay || (IsRewardedDelayPassed()))
            AdsInterop.ShowRewarded(show_home_ads);
    }

    public static bool TryShowRewardedVideoAd(Action successful, Action fail, bool show_home_ads = false, bool ignore_delay = false)
    {
        if (IsRewardedReady())
        {
            if (ignore_delay || (IsRewardedDelayPassed()))
            {
                // The callbacks are stored only after AdsInterop confirms the show. If the method
                // returns false, neither callback is ever called.
                if (AdsInterop.ShowRewarded(show_home_ads))
                {
                    // The += operator adds to any callbacks still pending from an earlier request,
                    // so both requests' callbacks run on the next complete or close.
                    on_rewarded_successful += successful;
                    on_rewarded_fail += fail;
                    return true;
                }
            }
        }
        return false;
    }

    public static bool IsDisplayedRewardedVideo()
    {
        return AdsInterop.rewarded_shown;
    }
}
