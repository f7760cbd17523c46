using UnityEngine;

namespace Jalrinor.Cs
{
    /// <summary>
    /// Single script instance: the one placed in the scene, or else one created on a new object
    /// that survives level loads.
    /// </summary>
    public class SingletonScript<T> : MonoBehaviour where T : MonoBehaviour, new()
    {
        static T sInstance;

        public static T Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = (T)FindObjectOfType(typeof(T));
                    if (sInstance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        sInstance = go.AddComponent<T>();
                    }
                }
                return sInstance;
            }
        }

        public virtual void Awake()
        {
            if (sInstance == null)
            {
                sInstance = this as T;
            }
        }
    }
}
