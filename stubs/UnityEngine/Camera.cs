// Stands in for Unity's engine: Camera (orthographic, looking down +z) and Screen (size set by the host;
// the device's sleep setting printed as "[screen] sleep: ...").
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public static Camera main => Engine.Objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>
		/// This stub always maps points as an orthographic camera and ignores the orthographic
		/// flag, while Unity uses a perspective projection when the flag is false.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, w.z - c.z);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;
		static int sleep = SleepTimeout.SystemSetting;
		public static int sleepTimeout
		{
			get => sleep;
			set { sleep = value; Host.Print("[screen] sleep: " + (value == SleepTimeout.NeverSleep ? "never" : "system setting")); }
		}
		public static float dpi => 320;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
