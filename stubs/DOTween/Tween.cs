// A small working replacement of the tween library DOTween for this project's scripts, written
// from their calls: tweens, their playhead, loops and eases, and the entry point DOTween.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo, Incremental }

	// Unset (the default value 0) behaves like OutQuad, the library's default ease.
	public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }

	public static class DOTween
	{
		private static DOTweenComponent driver;

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		// Standalone tweens are driven by a hidden component, created when none is alive; it holds
		// its tweens, so they go with it when every object is destroyed.
		internal static void Add(Tween tween)
		{
			if (driver == null) driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
			driver.tweens.Add(tween);
		}

		internal static void Remove(Tween tween)
		{
			if (driver != null) driver.tweens.Remove(tween);
		}
	}

	public abstract class Tween
	{
		internal float duration; // one loop, in seconds
		internal int loops = 1; // -1 is infinite
		internal LoopType loopType;
		internal Ease ease;
		internal bool autoKill = true, isSpeedBased, isRelative;
		internal bool isPlaying = true, isBackwards, isKilled, started;
		internal float elapsed; // the playhead over all loops
		internal int loop;
		internal bool freshLoop = true; // callbacks exactly at the playhead have not fired yet
		internal Sequence parent;

		internal Tween()
		{
			DOTween.Add(this);
		}

		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

		public void Play() { if (!isKilled) isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void TogglePause() { if (!isKilled) isPlaying = !isPlaying; }
		public void Flip() { isBackwards = !isBackwards; }
		public void PlayForward() { isBackwards = false; Play(); }
		public void PlayBackwards() { isBackwards = true; Play(); }
		public void Kill() { isKilled = true; isPlaying = false; }

		// There are no delays here, so includeDelay changes nothing. Rewind and Restart also
		// set the direction forward.
		public void Rewind(bool includeDelay = true)
		{
			Goto(0f, false);
			isBackwards = false;
		}

		public void Restart(bool includeDelay = true)
		{
			Goto(0f, true);
			isBackwards = false;
		}

		public void Goto(float to, bool andPlay = false)
		{
			if (isKilled) return;
			MoveTo(to, false);
			isPlaying = andPlay;
		}

		// Infinite loops have no end to complete to, so Complete does nothing on them.
		public void Complete()
		{
			if (isKilled || loops < 0) return;
			MoveTo(FullDuration, true);
			isPlaying = false;
			if (autoKill) Kill();
		}

		internal void Advance(float deltaTime)
		{
			MoveTo(elapsed + (isBackwards ? -deltaTime : deltaTime), true);

			if (!isKilled && (isBackwards ? elapsed <= 0f : elapsed >= FullDuration))
			{
				isPlaying = false;
				if (!isBackwards && autoKill) Kill();
			}
		}

		// Moves the playhead and sets the tween there. With fire, callbacks passed forward fire, and
		// crossing into a later loop first finishes the loop being left (skipped loops are skipped).
		internal void MoveTo(float to, bool fire)
		{
			bool fresh = !started;
			if (fresh) Begin();
			to = Math.Max(0f, Math.Min(to, FullDuration));
			if (!fresh && to == elapsed && !(fire && freshLoop)) return;

			float from = LocalOf(elapsed, loop);
			int newLoop = LoopOf(to);

			if (newLoop > loop)
			{
				if (fire) Render(from, IsReversed(loop) ? 0f : duration, true);
				loop = newLoop;
				if (loopType == LoopType.Incremental) OnIncrementalLoop();
				from = IsReversed(loop) ? duration : 0f;
				freshLoop = from == 0f;
			}
			else if (newLoop < loop)
			{
				loop = newLoop;
				from = LocalOf(to, loop);
			}

			elapsed = to;
			Render(from, LocalOf(to, loop), fire);
			freshLoop = !fire;
		}

		private int LoopOf(float t)
		{
			if (duration <= 0f) return 0;
			int l = (int)(t / duration);
			return loops < 0 ? l : Math.Min(l, loops - 1);
		}

		private bool IsReversed(int l)
		{
			return loopType == LoopType.Yoyo && l % 2 == 1;
		}

		private float LocalOf(float t, int l)
		{
			float local = Math.Max(0f, Math.Min(t - l * duration, duration));
			return IsReversed(l) ? duration - local : local;
		}

		internal virtual void Begin() { started = true; }
		internal virtual void OnIncrementalLoop() { }

		internal virtual void Unstart()
		{
			started = false;
			elapsed = 0f;
			loop = 0;
		}

		// Sets the tween to its value at local time to (within one loop), coming from local time from.
		internal abstract void Render(float from, float to, bool fire);

		internal static float Evaluate(Ease ease, float t)
		{
			t = Math.Max(0f, Math.Min(t, 1f));

			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				default: return 1f - (1f - t) * (1f - t);
			}
		}
	}

	// A tween of one value of a target, kept as floats (3 for a Vector3, 4 for a Color).
	public class Tweener : Tween
	{
		private readonly UnityEngine.Object target;
		private readonly Func<float[]> getter;
		private readonly Action<float[]> setter;
		private readonly float[] endValue;
		private readonly float setDuration; // seconds, or units per second when speed based
		private float[] startValue, change;

		internal Tweener(UnityEngine.Object target, Func<float[]> getter, Action<float[]> setter, float[] endValue, float duration)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = setDuration = duration;
		}

		// Takes the start value from the target the first time the tween is reached.
		internal override void Begin()
		{
			base.Begin();
			if (target == null) return;
			startValue = getter();
			change = new float[startValue.Length];
			float squared = 0f;

			for (int i = 0; i < change.Length; i++)
			{
				change[i] = isRelative ? endValue[i] : endValue[i] - startValue[i];
				squared += change[i] * change[i];
			}

			if (isSpeedBased)
			{
				duration = setDuration > 0f ? (float)Math.Sqrt(squared) / setDuration : 0f;
				if (parent != null) parent.Relayout();
			}
		}

		internal override void Render(float from, float to, bool fire)
		{
			if (startValue == null || target == null) return;
			float k = (duration > 0f ? Evaluate(ease, to / duration) : 1f) + (loopType == LoopType.Incremental ? loop : 0);
			float[] value = new float[startValue.Length];

			for (int i = 0; i < value.Length; i++) value[i] = startValue[i] + change[i] * k;

			setter(value);
		}
	}
}
