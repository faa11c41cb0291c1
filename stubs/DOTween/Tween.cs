// Stand-in for the DOTween library: tween types, the timeline logic and the persistent updater.
using System;
using System.Collections.Generic;
using UnityEngine;
using V4 = System.Numerics.Vector4;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, WorldAxisAdd }

	/// <summary>
	/// Base of tweeners and sequences. Time 0 is the end of the delay; one cycle lasts duration.
	/// </summary>
	public abstract class Tween
	{
		const float Eps = 1e-4f;
		internal object target, id;
		internal Ease ease = Ease.OutQuad;
		internal float overshoot = 1.70158f, period, delay, duration, waited;
		internal int loops = 1, doneCycles;
		internal LoopType loopType;
		internal bool relative, unscaled, active = true, nested, started, completed;
		internal TweenCallback onStart, onStepComplete, onComplete;

		/// <summary>
		/// Length of all cycles (an infinite loop counts once, inside a sequence).
		/// </summary>
		internal float Full => duration * (loops < 0 ? 1 : Math.Max(1, loops));
		internal abstract void Startup();
		internal abstract void Apply(float eased, bool callbacks);

		/// <summary>
		/// Top-level step: the delay runs first, then the timeline; a started tween holds while its clock stands.
		/// </summary>
		internal void Advance(float dt)
		{
			if (dt <= 0 && started) return;
			waited += dt;
			if (waited >= delay) SetTime(waited - delay, true);
		}

		/// <summary>
		/// Moves to time t (seconds since start, loops included); callbacks only when asked.
		/// </summary>
		internal void SetTime(float t, bool cb)
		{
			if (!started)
			{
				started = true;
				Startup();
				if (cb) onStart?.Invoke();
				if (!active) return;
			}
			int n = loops < 0 ? -1 : Math.Max(1, loops);
			bool done = duration <= 0 || (n > 0 && t >= duration * n - Eps);
			int cycles = done ? Math.Max(n, 1) : (int)(t / duration + Eps);
			float f = done ? 1 : Math.Max(0, t / duration - cycles);
			if (loopType == LoopType.Yoyo && (done ? cycles - 1 : cycles) % 2 == 1) f = 1 - f;
			Apply(Eases.Eval(ease, f, overshoot, period), cb);
			while (doneCycles < cycles && active)
			{
				doneCycles++;
				if (cb) onStepComplete?.Invoke();
			}
			if (done && !completed)
			{
				completed = true;
				if (!nested) active = false;
				if (cb) onComplete?.Invoke();
			}
		}

		/// <summary>
		/// Kill, optionally completing first (infinite loops are only killed).
		/// </summary>
		internal void Stop(bool complete)
		{
			if (!active) return;
			if (complete && loops >= 0 && !completed)
			{
				SetTime(Full, false);
				completed = true;
				active = false;
				onComplete?.Invoke();
			}
			active = false;
		}
	}

	/// <summary>
	/// A single value tween: a getter/setter pair over up to 4 floats, or a custom apply.
	/// </summary>
	public class Tweener : Tween
	{
		internal Func<V4> get;
		internal Action<V4> set;
		internal V4 start, end, value;
		internal bool fromSet;
		internal Action init;          // custom startup (rotations, jump, punch, blendables)
		internal Action<float> custom; // custom apply, given the eased 0..1 value

		internal override void Startup() => Safe(() =>
		{
			if (init != null) init();
			else if (!fromSet) { start = get(); end = relative ? start + value : value; }
		});

		internal override void Apply(float e, bool cb) => Safe(() =>
		{
			if (custom != null) custom(e);
			else set(start + (end - start) * e);
		});

		// Safe mode: a destroyed target is skipped; a failing getter/setter kills the tween silently.
		void Safe(Action a)
		{
			if (target is Object o && o == null) { active = false; return; }
			try { a(); } catch (Exception) { active = false; }
		}
	}

	/// <summary>
	/// A timeline of nested tweens; its ease maps the whole timeline.
	/// </summary>
	public sealed class Sequence : Tween
	{
		readonly List<(Tween t, float at)> items = new();
		float lastAt;

		internal Sequence() { ease = Ease.Linear; }

		internal void Insert(Tween t, bool join)
		{
			if (t == null) return;
			TweenManager.Live.Remove(t);
			t.nested = true;
			lastAt = join ? lastAt : duration;
			float at = lastAt + t.delay;
			t.delay = 0;
			items.Add((t, at));
			duration = Math.Max(duration, at + t.Full);
		}

		internal override void Startup() { }

		internal override void Apply(float e, bool cb)
		{
			float pos = e * duration;
			foreach (var (t, at) in items)
			{
				if (!active) return;
				if (!t.active || t.completed || (pos < at && !t.started)) continue;
				t.SetTime(Math.Clamp(pos - at, 0, t.Full), cb);
			}
		}
	}

	/// <summary>
	/// The list of top-level tweens and the hidden DontDestroyOnLoad object that updates them.
	/// </summary>
	static class TweenManager
	{
		static readonly List<Tween> list = new();
		static TweenRunner runner;

		/// <summary>
		/// The top-level tweens; empty once the updater object was destroyed (EngineHost.Reset).
		/// </summary>
		internal static List<Tween> Live
		{
			get { if (runner == null) list.Clear(); return list; }
		}

		internal static T Add<T>(T t) where T : Tween
		{
			if (runner == null)
			{
				list.Clear();
				var go = new GameObject("[Tweens]");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			list.Add(t);
			return t;
		}

		internal static void Tick()
		{
			foreach (var t in list.ToArray())
			{
				if (!t.active || t.nested) continue;
				if (t.target is Object o && o == null) { t.active = false; continue; }
				t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
			}
			list.RemoveAll(t => !t.active || t.nested);
		}
	}

	sealed class TweenRunner : MonoBehaviour
	{
		void Update() => TweenManager.Tick();
	}
}
