// Stand-in for the analytics service: each event is logged as an "[analytics] ..." line instead of being sent.
using UnityEngine;

namespace OBTAVEL
{
	public enum AnalyticsEvents { CloseApplication }

	public static class AnalyticsManager
	{
		public static void LogEvent(AnalyticsEvents analytics_event, string param)
		{
			Host.Print("[analytics] " + analytics_event + (string.IsNullOrEmpty(param) ? "" : " " + param));
		}
	}
}
