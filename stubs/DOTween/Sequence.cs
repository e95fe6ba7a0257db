// A small working replacement of the tween library DOTween for this project's scripts, written
// from their calls: a sequence, a timeline of tweens, intervals and callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		private sealed class Item
		{
			public Tween tween;
			public TweenCallback callback;
			public float position, interval;
			public bool appended; // placed at the end of what came before it
		}

		private readonly List<Item> items = new List<Item>();

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		public Sequence Append(Tween t) { return Add(new Item { tween = Adopt(t), appended = true }); }
		public Sequence Insert(float atPosition, Tween t) { return Add(new Item { tween = Adopt(t), position = atPosition }); }
		public Sequence AppendInterval(float interval) { return Add(new Item { interval = interval, appended = true }); }
		public Sequence AppendCallback(TweenCallback callback) { return Add(new Item { callback = callback, appended = true }); }

		// A tween in a sequence is driven by the sequence only.
		private Tween Adopt(Tween t)
		{
			DOTween.Remove(t);
			t.parent = this;
			return t;
		}

		private Sequence Add(Item item)
		{
			items.Add(item);
			Relayout();
			return this;
		}

		// Lays the timeline out again, as a speed-based tween only knows its duration once started.
		internal void Relayout()
		{
			float end = 0f;

			foreach (Item item in items)
			{
				if (item.appended) item.position = end;
				end = Math.Max(end, item.position + item.interval + (item.tween != null ? item.tween.FullDuration : 0f));
			}

			duration = end;
			if (parent != null) parent.Relayout();
		}

		// Incremental loops: the contained tweens take their start values again from their targets,
		// so relative tweens go on from where the last loop left them.
		internal override void OnIncrementalLoop()
		{
			foreach (Item item in items) if (item.tween != null) item.tween.Unstart();
		}

		internal override void Unstart()
		{
			base.Unstart();
			OnIncrementalLoop();
		}

		internal override void Render(float from, float to, bool fire)
		{
			if (duration > 0f)
			{
				from = duration * Evaluate(ease, from / duration);
				to = duration * Evaluate(ease, to / duration);
			}

			// Tweens not reached go back to their start, the latest first, so that of several
			// tweens of one target the earliest start value is the one left.
			for (int i = items.Count - 1; i >= 0; i--)
			{
				Tween t = items[i].tween;
				if (t != null && t.started && items[i].position > to) t.MoveTo(0f, fire);
			}

			for (int i = 0; i < items.Count && !isKilled; i++)
			{
				Item item = items[i];

				if (item.tween != null && item.position <= to)
				{
					item.tween.MoveTo(to - item.position, fire);
				}
				else if (item.callback != null && fire && from <= to && item.position <= to && (item.position > from || freshLoop && item.position == from))
				{
					item.callback();
				}
			}
		}
	}
}
