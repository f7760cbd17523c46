// Stand-in for UniRx: the script that feeds Observable.EveryUpdate once per engine frame.
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    public class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher sInstance;
        internal static Subject<long> updates = new Subject<long>();

        long frameCount;

        /// <summary>Creates the dispatcher on its own kept object if there is none.</summary>
        internal static void Ensure()
        {
            if (sInstance != null)
                return;
            GameObject go = new GameObject("MainThreadDispatcher", true);
            DontDestroyOnLoad(go);
            sInstance = go.AddComponent<MainThreadDispatcher>();
            // It has no Awake; marked awoken so it also runs when made inside a prefab builder.
            sInstance.awoken = true;
        }

        void Update()
        {
            updates.OnNext(frameCount++);
        }
    }
}
