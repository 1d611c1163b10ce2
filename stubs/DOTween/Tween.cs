// Stands in for DOTween (DG.Tweening): Tween, the base of tweens and sequences (delay, loops,
// ease, update on scaled or unscaled time, OnComplete, Kill), and Tweener, which moves one value
// from where it stands when it starts (after its delay) to its end value.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal Ease ease = Ease.OutQuad;
		internal bool isIndependentUpdate;
		internal TweenCallback onComplete;
		internal TweenCallback<int> onWaypointChange;
		internal bool active = true;
		internal bool nested;
		bool started;
		bool nestedDone;
		int loop = -1;
		// Kept in double, so that 60 frames of 1/60 s make a whole second.
		double waited;
		double elapsed;

		protected Tween() { DOTween.Add(this); }

		internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

		internal float NestedDuration { get { return delay + duration * loops; } }

		internal virtual void Startup() { }
		internal virtual void OnLoopStart() { }
		// Sets the values for a position (0..duration) within one loop.
		internal abstract void Apply(float position);

		// Goes to time t after the delay; true once every loop is done.
		bool Goto(double time)
		{
			float t = (float)time;
			if (!started)
			{
				started = true;
				Startup();
			}
			bool done = duration <= 0f || (loops >= 0 && time >= duration * loops - 1e-6);
			int at = done ? Math.Max(loops, 1) - 1 : (int)(t / duration);
			float pos = done ? duration : t - at * duration;
			if (at != loop)
			{
				loop = at;
				OnLoopStart();
			}
			Apply(pos);
			return done;
		}

		// One frame of a tween that the manager runs.
		internal void Update(float dt)
		{
			if (waited < delay)
			{
				waited += dt;
				if (waited < delay)
					return;
				dt = (float)(waited - delay);
			}
			elapsed += dt;
			if (Goto(elapsed))
				Complete();
		}

		// A tween inside a sequence, sent to its local time (delay included).
		internal void GotoNested(float t)
		{
			if (t < delay && !started)
				return;
			if (Goto(Math.Max(t - delay, 0f)) && !nestedDone)
			{
				nestedDone = true;
				Fire(onComplete);
			}
		}

		void Complete()
		{
			active = false;
			Fire(onComplete);
		}

		public void Kill(bool complete = false)
		{
			if (!active)
				return;
			// As DOTween, a tween with endless loops cannot be completed: it only stops.
			if (!complete || loops < 0)
			{
				active = false;
				return;
			}
			Goto(duration * loops);
			Complete();
		}

		// As DOTween's safe mode: an error inside a callback is logged and the tweens go on.
		internal static void Fire(TweenCallback callback)
		{
			if (callback == null)
				return;
			try { callback(); }
			catch (Exception e) { Debug.LogWarning("DOTween callback error: " + e); }
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Action<float>> setup;
		Action<float> set;

		// setup reads the start value and gives the setter of an eased share (0..1) of the way.
		internal Tweener(object target, float duration, Func<Action<float>> setup)
		{
			this.target = target;
			this.duration = duration;
			this.setup = setup;
		}

		internal override void Startup() { set = setup(); }

		internal override void Apply(float position)
		{
			if (!TargetGone)
				set(EaseCurve.Evaluate(ease, duration > 0f ? position / duration : 1f));
		}
	}
}
