// Stand-in for UniRx: the observable factories the scripts use.
using System;

namespace UniRx
{
    public static class Observable
    {
        /// <summary>Produces the frame count once per engine frame.</summary>
        public static IObservable<long> EveryUpdate()
        {
            MainThreadDispatcher.Ensure();
            return MainThreadDispatcher.updates;
        }
    }
}
