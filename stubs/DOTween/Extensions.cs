// A small working replacement of the tween library DOTween for this project's scripts, written
// from their calls: chained settings, the shortcuts that make tweens, and the component that
// drives the tweens each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
		{
			t.autoKill = autoKillOnCompletion;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops < 0 ? -1 : System.Math.Max(1, loops);
			t.loopType = loopType;
			if (t.parent != null) t.parent.Relayout();
			return t;
		}

		public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
		{
			t.isSpeedBased = isSpeedBased;
			return t;
		}

		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			t.isRelative = isRelative;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}
	}

	// The shortcuts, found by name through reflection by the scripts: each takes the target, the
	// end value and the duration (or the speed, when speed based) and returns a Tweener.
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, () => Floats(target.position), v => target.position = new Vector3(v[0], v[1], v[2]), Floats(endValue), duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, () => Floats(target.localScale), v => target.localScale = new Vector3(v[0], v[1], v[2]), Floats(endValue), duration);
		}

		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			return new Tweener(target, () => Floats(target.color), v => target.color = new Color(v[0], v[1], v[2], v[3]), Floats(endValue), duration);
		}

		private static float[] Floats(Vector3 v)
		{
			return new[] { v.x, v.y, v.z };
		}

		private static float[] Floats(Color c)
		{
			return new[] { c.r, c.g, c.b, c.a };
		}
	}
}

namespace DG.Tweening.Core
{
	// The hidden component that advances the standalone tweens (sequences included) each frame.
	public class DOTweenComponent : MonoBehaviour
	{
		internal readonly List<Tween> tweens = new List<Tween>();

		protected void Update()
		{
			float deltaTime = Time.deltaTime;

			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.isPlaying && !tween.isKilled) tween.Advance(deltaTime);
			}

			tweens.RemoveAll(t => t.isKilled);
		}
	}
}
