using System.Collections;
using System.Collections.Generic;

namespace Jalrinor.Ai.BehaviorTree
{
    /// <summary>
    /// Runs an item's states as a coroutine on the item: when a next state is asked for, the
    /// current one's transition runs, then the next one's tick, a step a frame (SKIP goes on at
    /// once). A tick that ends leaves the state current until another is asked for. A restart
    /// (currentNode null) goes into the next state with no transition.
    /// </summary>
    public class ItemBehaviorTree<T> where T : struct
    {
        public ItemInput<T> input = new ItemInput<T>();
        public object currentNode;
        public IEnumerator currentTickCoroutine;
        public IEnumerator currentTransitionCoroutine;
        public bool started;

        AbsItemController<T> item;
        int run;

        public ItemBehaviorTree(AbsItemController<T> item)
        {
            this.item = item;
        }

        public void StartBt()
        {
            if (!started)
            {
                started = true;
                run++;
                item.StartCoroutine(Run(run));
            }
        }

        public void StopBt()
        {
            started = false;
            run++;
        }

        static bool IsNone(T state)
        {
            return EqualityComparer<T>.Default.Equals(state, default(T));
        }

        IEnumerator Run(int id)
        {
            while (started && id == run)
            {
                if (!IsNone(input.NextEnum))
                {
                    T next = input.NextEnum;
                    input.NextEnum = default(T);
                    if (currentNode != null)
                    {
                        currentTransitionCoroutine = item.OnTransition(input.CurrentEnum, input);
                        while (currentTransitionCoroutine != null && currentTransitionCoroutine.MoveNext())
                        {
                            if (id != run)
                            {
                                yield break;
                            }
                            if (currentTransitionCoroutine.Current != AbsItemController<T>.SKIP)
                            {
                                yield return currentTransitionCoroutine.Current;
                            }
                        }
                        currentTransitionCoroutine = null;
                    }
                    input.LastEnum = input.CurrentEnum;
                    input.CurrentEnum = next;
                    input.RunningEnum = next;
                    currentNode = next;
                    currentTickCoroutine = item.OnTick(next, input);
                }
                if (currentTickCoroutine == null)
                {
                    yield return null;
                    continue;
                }
                bool more = currentTickCoroutine.MoveNext();
                if (id != run)
                {
                    yield break;
                }
                if (!more)
                {
                    currentTickCoroutine = null;
                    input.RunningEnum = default(T);
                }
                else if (currentTickCoroutine.Current != AbsItemController<T>.SKIP)
                {
                    yield return currentTickCoroutine.Current;
                }
            }
        }
    }
}
