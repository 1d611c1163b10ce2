// Stands in for DOTween (DG.Tweening): the chained settings of a tween (SetEase, SetDelay,
// SetLoops, SetUpdate, OnComplete, OnWaypointChange, SetAs) and TweenParams, settings kept to be
// laid over tweens with SetAs.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

		/// <summary>
		/// A loops of 0 is kept as 0 here, so the tween jumps to its end on its first update;
		/// DOTween turns 0 into 1.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
		{
			t.onWaypointChange = action;
			return t;
		}

		public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
		{
			t.ease = tweenParams.ease;
			t.isIndependentUpdate = tweenParams.isIndependentUpdate;
			t.onComplete = tweenParams.onComplete;
			return t;
		}
	}

	public class TweenParams
	{
		internal Ease ease = Ease.OutQuad;
		internal bool isIndependentUpdate;
		internal TweenCallback onComplete;

		public TweenParams SetEase(Ease ease) { this.ease = ease; return this; }

		public TweenParams SetUpdate(bool isIndependentUpdate)
		{
			this.isIndependentUpdate = isIndependentUpdate;
			return this;
		}

		public TweenParams OnComplete(TweenCallback action) { onComplete = action; return this; }
	}
}
