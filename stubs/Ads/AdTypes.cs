// Stand-ins for the ad plug-in's small types (OBTAVEL.ADS): where an ad sits, its size, the networks and
// the names of the networks' id parameters.
using System;
using UnityEngine;

namespace OBTAVEL.ADS
{
	public enum AdPosition { Undefined, Bottom_Centered, Bottom_Left, Bottom_Right }

	public enum AdNetwork { NeatPlug, HomeAds }

	/// <summary>An ad's size in density-independent pixels (dp).</summary>
	public class AdSize
	{
		public static readonly AdSize Standard_banner_320x50 = new AdSize(320, 50);
		public static readonly AdSize Native_banner_minimal_320x80 = new AdSize(320, 80);

		public readonly int width;
		public readonly int height;

		AdSize(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>dp to screen pixels, as Android counts them: 1 dp is one pixel at 160 dpi.</summary>
		public static Vector2 ConvertToPixels(AdSize size)
		{
			float density = Screen.dpi / 160f;
			return new Vector2(size.width * density, size.height * density);
		}

		public override string ToString()
		{
			return width + "x" + height;
		}
	}

	/// <summary>The id parameters the networks take, by name; settings saved by older versions stored their index.</summary>
	public class ProviderParams
	{
		static readonly string[] names = { "NEATPLUG_BANNER_ID", "NEATPLUG_INTERSTITIAL_ID", "HOMEADS_INTERSTITIAL_ID" };

		/// <summary>The index of a parameter name, -1 when the networks take no such parameter.</summary>
		public int this[string name] => Array.IndexOf(names, name);

		/// <summary>The name an older version stored as an index (same order); empty when out of range.</summary>
		public static string FromObsoleteOrder(int index)
		{
			return index >= 0 && index < names.Length ? names[index] : string.Empty;
		}
	}
}
