/*
 * The contract every task meets: Proccess runs it, with optional start and finish callbacks.
 */
using System;

namespace Jalrinor.Tasks
{
    public interface ITask
    {
        void Proccess(Action<ITask> onStart, Action<ITask> onFinish);
    }
}
