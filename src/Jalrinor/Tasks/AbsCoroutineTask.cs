/*
 * Runs OnProccess as a coroutine on the Handler singleton, so Proccess returns at once while
 * onStart and onFinish fire around the coroutine's frames.
 */
using System;
using System.Collections;
using Jalrinor.Cs;

namespace Jalrinor.Tasks
{
    /// <summary>
    /// A task run over frames as a coroutine.
    /// </summary>
    public abstract class AbsCoroutineTask : AbsTask
    {
        public abstract IEnumerator OnProccess();

        public override void Proccess(Action<ITask> onStart, Action<ITask> onFinish)
        {
            SingletonScript<Handler>.Instance.StartCoroutine(Run(onStart, onFinish));
        }

        IEnumerator Run(Action<ITask> onStart, Action<ITask> onFinish)
        {
            if (onStart != null)
            {
                onStart(this);
            }
            // Yielding the nested enumerator makes the coroutine finish it before onFinish runs.
            yield return OnProccess();
            if (onFinish != null)
            {
                onFinish(this);
            }
        }
    }
}
