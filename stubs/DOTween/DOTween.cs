// Stands in for DOTween (DG.Tweening): the tween manager. As DOTween's own, a DontDestroyOnLoad
// object made on first use updates every running tween in its Update, on unscaled time for
// tweens set so (SetUpdate(true)), else on scaled time; a tween whose target is destroyed is killed.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent runner;

		public static Sequence Sequence() { return new Sequence(); }

		public static int Kill(object targetOrId, bool complete = false)
		{
			int killed = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active && !t.nested && ReferenceEquals(t.target, targetOrId))
				{
					t.Kill(complete);
					killed++;
				}
			}
			return killed;
		}

		internal static void Add(Tween t)
		{
			if (runner == null)
			{
				// The old runner went with everything else (the host's reset): so did its tweens.
				tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				runner = go.AddComponent<DOTweenComponent>();
				Object.DontDestroyOnLoad(go);
			}
			tweens.Add(t);
		}

		internal static void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || t.nested)
					continue;
				if (t.TargetGone)
					t.active = false;
				else
					t.Update(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
			}
			tweens.RemoveAll(t => !t.active || t.nested);
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Sequence s = DOTween.Sequence().InsertCallback(delay, callback);
			s.isIndependentUpdate = ignoreTimeScale;
			return s;
		}
	}
}

namespace DG.Tweening.Core
{
	public class DOTweenComponent : MonoBehaviour
	{
		void Update() { DOTween.Update(); }
	}
}
