using System;

namespace Jalrinor.Tasks
{
    /// <summary>
    /// A task; values shared between tasks (TaskKey) are kept by the TaskManager.
    /// </summary>
    public abstract class AbsTask : ITask
    {
        public abstract void Proccess(Action<ITask> onStart, Action<ITask> onFinish);

        public T Get<T>(string key)
        {
            return TaskManager.Instance.Get<T>(key);
        }

        public void Set(string key, object value)
        {
            TaskManager.Instance.Set(key, value);
        }
    }
}
