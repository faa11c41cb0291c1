// Stand-in for the DOTween library: DOTween/DOVirtual entry points, tween settings and control extensions.
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
	public static class DOTween
	{
		/// <summary>
		/// Tweens a float through a getter/setter pair; no target.
		/// </summary>
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
			ShortcutExtensions.Make(null, duration, new V4(endValue, 0, 0, 0), () => new V4(getter(), 0, 0, 0), v => setter(v.X));

		public static Sequence Sequence() => TweenManager.Add(new Sequence());

		/// <summary>
		/// Kills the top-level tweens whose id equals targetOrId or whose target is it; returns how many.
		/// </summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			int n = 0;
			foreach (var t in TweenManager.Live.ToArray())
			{
				if (!t.active || !(t.target == targetOrId || (t.id != null && t.id.Equals(targetOrId)))) continue;
				t.Stop(complete);
				n++;
			}
			return n;
		}
	}

	public static class DOVirtual
	{
		/// <summary>
		/// Calls callback after delay seconds (unscaled when ignoreTimeScale).
		/// </summary>
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			var t = ShortcutExtensions.Make(null, 0, default, null, null);
			t.init = () => { };
			t.custom = _ => { };
			t.delay = delay;
			t.unscaled = ignoreTimeScale;
			t.onComplete = callback;
			return t;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween => t.SetEase(ease, 1.70158f, 0);

		/// <summary>
		/// For Flash eases overshoot is the number of flashes and period weights them over time.
		/// </summary>
		public static T SetEase<T>(this T t, Ease ease, float overshoot, float period) where T : Tween
		{
			t.ease = ease;
			t.overshoot = overshoot;
			t.period = period;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		/// <summary>
		/// End value = start value + given value, computed at startup.
		/// </summary>
		public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
		/// <summary>
		/// true: runs on unscaled time.
		/// </summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		/// <summary>
		/// Sets the target to the given value now and tweens back to its current value.
		/// </summary>
		public static Tweener From(this Tweener t)
		{
			if (t.get == null || (t.target is UnityEngine.Object o && o == null)) return t;
			t.end = t.get();
			t.start = t.value;
			t.fromSet = true;
			t.set(t.start);
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t) { s.Insert(t, false); return s; }
		public static Sequence Join(this Sequence s, Tween t) { s.Insert(t, true); return s; }
	}

	public static class TweenExtensions
	{
		/// <summary>
		/// Kills the tween (safe on null or dead tweens); complete jumps to the end and fires OnComplete.
		/// </summary>
		public static void Kill(this Tween t, bool complete = false) => t?.Stop(complete);
	}
}
