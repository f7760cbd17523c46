// Stand-in for the Unity engine: a running coroutine (yield null, WaitForSeconds, a nested
// enumerator or another coroutine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float resumeTime;
        Coroutine waitFor;
        internal bool done;

        internal Coroutine(IEnumerator routine)
        {
            stack.Push(routine);
        }

        internal void Step()
        {
            if (done || Time.time < resumeTime || (waitFor != null && !waitFor.done))
                return;
            waitFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                    resumeTime = Time.time + wait.seconds;
                waitFor = current as Coroutine;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
