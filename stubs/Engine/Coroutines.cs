// Stand-in for Unity's coroutine scheduler (engine internals; not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() => running.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Resume(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            if (c.finished || c.stopped) return;
            c.stopped = true;
            running.Remove(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
                if (c.owner == (object)owner) Stop(c);
        }

        // Runs the routine until its next yield, then records what it waits for.
        private static void Resume(Coroutine c)
        {
            if (c.stopped || c.finished) return;
            bool more;
            c.running = true;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                c.running = false;
                Debug.LogException(e);
                Stop(c);
                return;
            }
            c.running = false;
            if (c.stopped) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            c.waitFor = c.routine.Current;
            c.waitFrame = Time.frameCount;
            switch (c.waitFor)
            {
                case WaitForSeconds w:
                    c.resumeTime = Time.timeAsDouble + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    c.endOfFrame = PlayerLoop.EndOfFramePassed ? Time.frameCount + 1 : Time.frameCount;
                    break;
                case Coroutine inner:
                    WaitFor(c, inner);
                    break;
                case IEnumerator nested:
                    // Runs as a new coroutine of the same owner.
                    Coroutine started = Start(c.owner, nested);
                    c.waitFor = started;
                    WaitFor(c, started);
                    break;
            }
        }

        // A finished one is waited for until the next frame; a stopped one never wakes the waiter.
        private static void WaitFor(Coroutine c, Coroutine inner)
        {
            if (inner.finished) c.waitFor = null;
            else if (!inner.stopped) inner.waiters.Add(c);
        }

        private static void Finish(Coroutine c)
        {
            c.finished = true;
            running.Remove(c);
            // Those waiting for it continue at once (a stopped one never wakes them).
            foreach (Coroutine w in c.waiters.ToArray())
                if (w.waitFor == c && !w.stopped && !w.finished) Resume(w);
            c.waiters.Clear();
        }

        // After Update: resume those whose wait is over (not those waiting for the end of the frame or another coroutine).
        internal static void RunFrame()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.stopped || c.finished || c.running) continue;
                bool ready = c.waitFor switch
                {
                    WaitForSeconds _ => Time.timeAsDouble >= c.resumeTime - 1e-6,
                    WaitForEndOfFrame _ => false,
                    Coroutine _ => false,
                    AsyncOperation op => op.isDone && Time.frameCount > c.waitFrame,
                    _ => Time.frameCount > c.waitFrame,
                };
                if (ready) Resume(c);
            }
        }

        internal static void RunEndOfFrame()
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.stopped && !c.finished && !c.running && c.waitFor is WaitForEndOfFrame && c.endOfFrame <= Time.frameCount)
                    Resume(c);
        }
    }
}
