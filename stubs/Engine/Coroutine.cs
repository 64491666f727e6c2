// Stand-in for Unity's Coroutine (engine; not rebuilt): one running IEnumerator and what it waits for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool finished;
        internal bool stopped;
        internal bool running;               // inside MoveNext
        internal object waitFor;             // the current yield value
        internal long waitFrame;             // frame the yield happened in
        internal double resumeTime;          // for WaitForSeconds
        internal long endOfFrame;            // for WaitForEndOfFrame: the frame whose end resumes it
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine() { }
    }
}
