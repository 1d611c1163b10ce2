// Stand-in for the PopularNotify plug-in's rating reader (OBTAVEL.PopularNotify): the rating position the
// plug-in keeps in the app's preferences, 0 when it has none.
using System;
using UnityEngine;

namespace OBTAVEL.PopularNotify
{
	public class PopularityRating : IDisposable
	{
		public const string position_pref = "PopularNotify.RatingPosition";

		public static PopularityRating Builder()
		{
			return new PopularityRating();
		}

		public int GetLastRatingPosition()
		{
			return PlayerPrefs.GetInt(position_pref, 0);
		}

		/// <summary>Nothing native is held here, so nothing is released.</summary>
		public void Dispose()
		{
		}
	}
}
