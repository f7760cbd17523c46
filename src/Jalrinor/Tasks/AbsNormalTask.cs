/*
 * Runs OnProccess synchronously between the optional callbacks, so both have fired when Proccess
 * returns; if OnProccess throws, onFinish is skipped.
 */
using System;

namespace Jalrinor.Tasks
{
    /// <summary>
    /// A task done at once.
    /// </summary>
    public abstract class AbsNormalTask : AbsTask
    {
        public abstract void OnProccess();

        public override void Proccess(Action<ITask> onStart, Action<ITask> onFinish)
        {
            if (onStart != null)
            {
                onStart(this);
            }
            OnProccess();
            if (onFinish != null)
            {
                onFinish(this);
            }
        }
    }
}
