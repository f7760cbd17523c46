using System;
using UnityEngine;

namespace Jalrinor.Cs
{
    /// <summary>
    /// Objects handed out and given back.
    /// </summary>
    public class GameObjectRecycle
    {
        /// <summary>
        /// One object given out; releasing it takes it out of play.
        /// </summary>
        public class GoRecycleItem
        {
            public GameObject go;
            public Action<GameObject> onRelease;

            public GoRecycleItem(GameObject go, Action<GameObject> onRelease)
            {
                this.go = go;
                this.onRelease = onRelease;
            }

            public void Release()
            {
                if (go != null && go.active)
                {
                    go.SetActiveRecursively(false);
                    if (onRelease != null)
                    {
                        onRelease(go);
                    }
                }
            }
        }
    }
}
