using System.Collections.Generic;
using Jalrinor.Cs;

namespace Jalrinor.Tasks
{
    /// <summary>
    /// Starts submitted tasks at once, each on its own; keeps the values tasks share.
    /// </summary>
    public class TaskManager : Singleton<TaskManager>
    {
        Dictionary<string, object> values = new Dictionary<string, object>();

        public void Submit(ITask task)
        {
            task.Proccess(null, null);
        }

        public T Get<T>(string key)
        {
            object value;
            return values.TryGetValue(key, out value) ? (T)value : default(T);
        }

        public void Set(string key, object value)
        {
            values[key] = value;
        }
    }
}
