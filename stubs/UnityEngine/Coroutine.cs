// Stand-in for the Unity engine: a running coroutine (yield null, WaitForSeconds or a nested
// enumerator).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float resumeTime;
        internal bool done;

        internal Coroutine(IEnumerator routine)
        {
            stack.Push(routine);
        }

        internal void Step()
        {
            if (done || Time.time < resumeTime)
                return;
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
                // Any other yielded value, a Coroutine included, only waits one frame here; Unity
                // waits for a yielded Coroutine to finish.
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                    resumeTime = Time.time + wait.seconds;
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
