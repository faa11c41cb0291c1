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
        internal readonly Stack<IEnumerator> stack = new();
        internal bool done;
        internal int kind, frame; // kind: 0 next frame, 1 scaled wait, 2 unscaled wait, 3 end of frame, 4 other coroutine
        internal double until;
        internal object wait;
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
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var co in routines) if (which(co)) co.done = true;
        }

        // Runs the routine until it yields something to wait for; nested IEnumerators run inline.
        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                var it = co.stack.Peek();
                try { if (!it.MoveNext()) { co.stack.Pop(); continue; } }
                catch (Exception e) { Debug.LogException(e); break; }
                var y = it.Current;
                co.wait = y; co.frame = Time.frameCount;
                switch (y)
                {
                    case WaitForSeconds w: co.kind = 1; co.until = Time.T + w.seconds; return;
                    case WaitForSecondsRealtime r: co.kind = 2; co.until = Time.U + r.waitTime; return;
                    case WaitForEndOfFrame: co.kind = 3; return;
                    case Coroutine: co.kind = 4; return;
                    case IEnumerator sub: co.stack.Push(sub); continue;
                    default: co.kind = 0; return;
                }
            }
            co.done = true;
        }

        static bool Ready(Coroutine co) => co.frame < Time.frameCount && co.kind switch
        {
            1 => Time.T + 1e-6 >= co.until,
            2 => Time.U + 1e-6 >= co.until,
            3 => false,
            4 => ((Coroutine)co.wait).done,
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
