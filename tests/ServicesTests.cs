// The game's ad facade (ManagerGoogle) and notification API (NativeNotifications) over the outside
// services' stand-ins: what the player sees is what the stand-ins print ("[ads] ...").
using System;
using System.IO;
using OBTAVEL;
using UnityEngine;
using Xunit;

/// <summary>
/// Each case starts the host on a fresh data folder unless one is given, with its ad timers reset,
/// then steps frames and reads the facade's answers and printed lines.
/// </summary>
public class ServicesTests
{
	const float Frame = 1f / 60f;

	// The game starts on a device whose data folder is `folder` (a new one unless given).
	static string Start(string folder = null)
	{
		// A new Guid-named folder when none is passed; passing one back simulates a restart on the
		// same device.
		folder ??= Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));
		Host.Reset(folder);
		UnityEngine.Random.InitState(4);
		Host.Startup(typeof(ManagerGoogle).Assembly);
		Host.Step(Frame);
		// The facade's timers are static: they count from this start, not from an earlier one.
		ManagerGoogle.ResetLastInterstitialTime();
		ManagerGoogle.ResetLastRewardedTime();
		return folder;
	}

	static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Frame)
			Host.Step(Frame);
	}

	[Fact]
	public void AnInterstitialWaitsForItsDelayAndOnlyAShownOneRestartsIt()
	{
		Start();
		float delay = OBTAVELSettings.settings.ads_interstitial_delay;

		// Halfway through the delay the interstitial is refused and nothing is shown.
		Run(delay / 2);
		Assert.False(ManagerGoogle.ShowInterstitial(false));
		Assert.DoesNotContain("[ads] interstitial shown", Host.Output);

		// The refused one's close did not restart the delay.
		Run(delay / 2 + 0.1f);
		Assert.True(ManagerGoogle.IsInterDelayPassed());
		Assert.True(ManagerGoogle.ShowInterstitial(false));
		Assert.True(ManagerGoogle.IsDisplayedInterstitial());
		Assert.Contains("[ads] interstitial shown", Host.Output);

		Run(2f);
		Assert.Contains("[ads] interstitial closed", Host.Output);
		Assert.False(ManagerGoogle.IsDisplayedInterstitial());
		// Closing a shown interstitial restarts the delay, so the next show is refused.
		Assert.False(ManagerGoogle.IsInterDelayPassed());
		Assert.False(ManagerGoogle.ShowInterstitial(false));
	}

	[Fact]
	public void ARewardedVideoPaysOnceWhenCompletedAndFailsWhenClosedBeforeItsEnd()
	{
		Start();
		int paid = 0, failed = 0;
		Assert.True(ManagerGoogle.TryShowRewardedVideoAd(() => paid++, () => failed++));
		Assert.True(ManagerGoogle.IsDisplayedRewardedVideo());
		Run(3f);
		Assert.Equal(1, paid);
		Assert.Equal(0, failed);
		Assert.Contains("[ads] rewarded video completed", Host.Output);
		Assert.False(ManagerGoogle.IsDisplayedRewardedVideo());

		// Clearing the output limits the checks below to the second video.
		Host.Output.Clear();
		// A second video is accepted about three seconds after the first.
		Assert.True(ManagerGoogle.TryShowRewardedVideoAd(() => paid++, () => failed++));
		Run(0.5f);
		// Closing the video early calls the failure action instead of the payment.
		OBTAVEL.ADS.AdsInterop.CloseShownAd(); // the player closes the video early
		Run(3f);
		Assert.Equal(1, paid);
		Assert.Equal(1, failed);
		Assert.DoesNotContain("[ads] rewarded video completed", Host.Output);
		Assert.Contains("[ads] rewarded video closed", Host.Output);
	}

	[Fact]
	public void DisablingAdsIsSavedAndTheLevelCountsAsBoughtAtTheNextStart()
	{
		string device = Start();
		// The choice is saved, and the extra frame comes before the restart below.
		ManagerGoogle.DisableAdmob();
		Assert.False(ManagerGoogle.IsAdmobEnabled());
		Assert.Contains("[ads] ads disabled", Host.Output);
		Host.Step(Frame);

		// Starting again on the same folder reads the saved choice back.
		Start(device);
		Assert.False(ManagerGoogle.IsAdmobEnabled());
		Assert.Contains("[ads] initialised, ads disabled, child-directed", Host.Output);
		LevelBuyManager level = LevelBuyManager.instance;
		Host.Step(Frame);
		// After one frame of the new start, LevelBuyManager counts the level as bought.
		Assert.True(level.buyLevel);
		ManagerGoogle.ShowSmallBanner();
		Assert.False(ManagerGoogle.ShowInterstitial(false, true));
		// Neither the banner nor the interstitial prints a shown line while ads are disabled.
		Assert.DoesNotContain(Host.Output, l => l.StartsWith("[ads] banner shown") || l == "[ads] interstitial shown");
	}

	[Fact]
	public void ANotificationIsListedByThePlugInUntilCancelledAndNoneIsBuiltWithoutATime()
	{
		Start();
		new NativeNotifications.Builder("Check-up", "Come back to the hospital").DelaySeconds(60).OpenIntent("visit").Build();
		string listed = NativeNotifications.CallNative<string>("getAllSavedNotificationsString");
		// The plug-in lists each notification as title, colon, message, then " at " and a time,
		// with the intent named after it.
		Assert.Contains("Check-up: Come back to the hospital at ", listed);
		Assert.Contains("intent visit", listed);

		// Cancelling goes by message text, and afterwards the list is empty.
		NativeNotifications.CancelByMessage("Come back to the hospital");
		Assert.Equal("", NativeNotifications.CallNative<string>("getAllSavedNotificationsString"));

		new NativeNotifications.Builder("No time", "Never scheduled").Build();
		// A builder with no DelaySeconds logs this error and schedules nothing.
		Assert.Contains(Host.Output, l => l.Contains("Unable to build a notification without target time"));
		Assert.Equal("", NativeNotifications.CallNative<string>("getAllSavedNotificationsString"));
	}
}
