using System;
using Jalrinor.Cs;

/// <summary>
/// Runs work and then its callback; both run at once on the calling (main) thread.
/// </summary>
public class ThreadHandler : SingletonScript<ThreadHandler>
{
    public void Run(Action action)
    {
        action();
    }

    public void Run<T>(Func<T> func)
    {
        func();
    }

    public void Run<T>(Func<T> func, Action<T> callback)
    {
        callback(func());
    }
}
