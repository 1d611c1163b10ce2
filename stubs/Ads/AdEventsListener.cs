// Stand-in for the ad plug-in's event listener (OBTAVEL.ADS.AdEventsListener): every ad source of the device
// is loaded once the ads are initialised and enabled.
namespace OBTAVEL.ADS
{
	public static class AdEventsListener
	{
		public enum EventSource { Banner, Native, Interstitial, Rewarded }

		public static bool GetSrcReady(EventSource src)
		{
			return AdsInterop.Active;
		}
	}
}
