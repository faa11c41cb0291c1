// Stand-in for the Unity engine: coroutines and yield instructions on the virtual clock.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int kind, frame; // kind: 0 next frame, 1 scaled wait, 2 unscaled wait, 3 end of frame
		internal double until;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) => waitTime = time;
	}

	internal static partial class Engine
	{
		internal static readonly List<Coroutine> routines = new();

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (mb.destroyed || mb.go.asset || !mb.go.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, routine = routine };
			routines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (var co in routines) if (which(co)) co.done = true;
		}

		// Runs the routine to its next yield and notes what it waits for; an exception ends it.
		static void Step(Coroutine co)
		{
			if (co.done) return;
			try { co.done = !co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); co.done = true; }
			if (co.done) return;
			co.frame = Time.frameCount;
			switch (co.routine.Current)
			{
				case WaitForSeconds w: co.kind = 1; co.until = Time.scaledClock + w.seconds; break;
				case WaitForSecondsRealtime r: co.kind = 2; co.until = Time.unscaledClock + r.waitTime; break;
				case WaitForEndOfFrame: co.kind = 3; break;
				default: co.kind = 0; break;
			}
		}

		static bool Ready(Coroutine co) => co.frame < Time.frameCount && co.kind switch
		{
			1 => Time.scaledClock + 1e-6 >= co.until,
			2 => Time.unscaledClock + 1e-6 >= co.until,
			3 => false,
			_ => true,
		};

		// endOfFrame: resumes WaitForEndOfFrame routines; otherwise the ones due after Update.
		internal static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in routines.ToArray())
				if (!co.done && (endOfFrame ? co.kind == 3 : Ready(co))) Step(co);
			routines.RemoveAll(c => c.done);
		}
	}
}
