// Stands in for DOTween (DG.Tweening): the enums the game names and the curves of the eases it
// uses (OutQuad is the default, as in DOTween).
using System;

namespace DG.Tweening
{
	public enum Ease { Linear, InSine, OutSine, OutQuad, InCubic, OutCubic, OutExpo, OutBack }

	public enum PathType { Linear, CatmullRom }

	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	static class EaseCurve
	{
		// t runs from 0 to 1; the result is the eased share of the change.
		public static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
				case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				case Ease.OutBack: const float s = 1.70158f; t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
				default: return -t * (t - 2f);
			}
		}
	}
}
