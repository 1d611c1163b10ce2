// Stands in for DOTween (DG.Tweening): Sequence, a tween that plays other tweens and callbacks at
// their places on its own timeline (Join beside the last added, Insert at a time, AppendCallback
// after the end).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		class Item
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
		}

		readonly List<Item> items = new List<Item>();
		float lastAt;
		float applied = -1f;

		internal Sequence() { ease = Ease.Linear; }

		public Sequence Join(Tween t) { return Insert(lastAt, t); }

		public Sequence Insert(float atPosition, Tween t)
		{
			t.nested = true;
			if (t.loops < 0)
				t.loops = 1;
			items.Add(new Item { at = atPosition, tween = t });
			lastAt = atPosition;
			duration = Math.Max(duration, atPosition + t.NestedDuration);
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }

		public Sequence InsertCallback(float atPosition, TweenCallback callback)
		{
			items.Add(new Item { at = atPosition, callback = callback });
			duration = Math.Max(duration, atPosition);
			return this;
		}

		internal override void OnLoopStart() { applied = -1f; }

		internal override void Apply(float position)
		{
			float from = applied;
			applied = position;
			for (int i = 0; i < items.Count && active; i++)
			{
				Item item = items[i];
				if (item.tween != null)
				{
					if (item.tween.active)
						item.tween.GotoNested(position - item.at);
				}
				else if (item.at > from && item.at <= position)
					Fire(item.callback);
			}
		}
	}
}
