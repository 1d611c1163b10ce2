// Stands in for DOTween (DG.Tweening): the shortcut tweens that the game starts on transforms,
// rect transforms, images and cameras, and DOKill. A tween reads its start value when it starts.
// DOPath runs along straight segments through the points at an even speed (a CatmullRom path is
// taken as straight segments too); waypoint 0 is where the path starts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Move(target, () => target.position, v => target.position = v, endValue, duration, snapping);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.position, v => target.position = v, 0, endValue, duration, snapping);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.position, v => target.position = v, 1, endValue, duration, snapping);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Move(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration, snapping);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Move(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration, false);
		}

		// Each angle turns the shorter way round, as DOTween's default rotate mode.
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 start = target.localEulerAngles;
				Vector3 change = new Vector3(Turn(endValue.x - start.x), Turn(endValue.y - start.y), Turn(endValue.z - start.z));
				return p => target.localEulerAngles = start + change * p;
			});
		}

		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
		{
			Tweener tween = null;
			tween = new Tweener(target, duration, () =>
			{
				Vector3[] points = new Vector3[path.Length + 1];
				points[0] = target.position;
				path.CopyTo(points, 1);
				float[] at = new float[points.Length];
				for (int i = 1; i < points.Length; i++)
					at[i] = at[i - 1] + Vector3.Distance(points[i - 1], points[i]);
				int last = points.Length - 1;
				int waypoint = -1;
				return p =>
				{
					float d = Math.Min(Math.Max(p, 0f), 1f) * at[last];
					int k = last;
					while (at[k] > d)
						k--;
					target.position = k == last ? points[last] : points[k] + (points[k + 1] - points[k]) * ((d - at[k]) / (at[k + 1] - at[k]));
					if (k != waypoint)
					{
						waypoint = k;
						if (tween.onWaypointChange != null)
							Tween.Fire(() => tween.onWaypointChange(k));
					}
				};
			});
			return tween;
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Move(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, snapping);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float start = target.color.a;
				return p =>
				{
					Color c = target.color;
					c.a = start + (endValue - start) * p;
					target.color = c;
				};
			});
		}

		public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float start = target.orthographicSize;
				return p => target.orthographicSize = start + (endValue - start) * p;
			});
		}

		// The camera swings along strength, vibrato times a second, fading out, and ends where it began.
		public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			// The randomness argument is ignored here, so the camera only swings back and forth
			// along the one line of strength; DOTween turns each shake's direction by a random
			// angle of up to randomness degrees.
			return new Tweener(target, duration, () =>
			{
				Transform t = target.transform;
				Vector3 start = t.localPosition;
				return p => t.localPosition = start + strength * ((float)Math.Sin(2 * Math.PI * vibrato * duration * p) * (fadeOut ? 1f - p : 1f));
			}).SetEase(Ease.Linear);
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		static Tweener Move(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, bool snapping)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 start = get();
				return p =>
				{
					Vector3 v = start + (endValue - start) * p;
					set(snapping ? new Vector3(Snap(v.x), Snap(v.y), Snap(v.z)) : v);
				};
			});
		}

		// One axis (0 x, 1 y) moves; the others keep whatever they are at each step.
		static Tweener Axis(object target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration, bool snapping)
		{
			return new Tweener(target, duration, () =>
			{
				float start = axis == 0 ? get().x : get().y;
				return p =>
				{
					float value = start + (endValue - start) * p;
					Vector3 v = get();
					if (axis == 0)
						v.x = snapping ? Snap(value) : value;
					else
						v.y = snapping ? Snap(value) : value;
					set(v);
				};
			});
		}

		static float Snap(float value) { return (float)Math.Round(value); }

		static float Turn(float angle)
		{
			angle %= 360f;
			return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
		}
	}
}
