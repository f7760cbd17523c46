// Stand-in for the Unity engine: levels are built by builders the host registers, and
// RunFrame is the one entry that plays a frame (Start, Update, coroutines, LateUpdate).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        static Dictionary<string, Action> levels = new Dictionary<string, Action>();

        public static string loadedLevelName { get; private set; }
        public static bool isQuitting { get; private set; }

        public static void RegisterLevel(string name, Action builder)
        {
            levels[name] = builder;
        }

        /// <summary>Destroys the objects of the current level and builds the named one.</summary>
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in GameObject.scene.ToArray())
                if (!go.keepOnLoad && go.transform.parent == null)
                    Object.Destroy(go);
            loadedLevelName = name;
            Action builder;
            // An unregistered name still empties the scene and sets loadedLevelName here; Unity
            // reports an error and keeps the current level.
            if (levels.TryGetValue(name, out builder))
            {
                List<GameObject> before = new List<GameObject>(GameObject.scene);
                GameObject.deferAwake = true;
                try
                {
                    builder();
                }
                finally
                {
                    GameObject.deferAwake = false;
                }
                foreach (GameObject go in GameObject.scene.ToArray())
                    if (!before.Contains(go) && go.transform.parent == null)
                        GameObject.Awaken(go);
            }
        }

        public static void Quit()
        {
            // Only the flag is set and frames keep running, whereas Unity's Quit closes the
            // player.
            isQuitting = true;
        }

        public static void RunFrame(float delta)
        {
            Time.realtimeSinceStartup += delta;
            Time.deltaTime = delta * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.scene.ToArray())
                if (go.activeInHierarchy)
                    live.AddRange(go.GetComponents<MonoBehaviour>());
            foreach (MonoBehaviour b in live)
                if (b.enabled && b.awoken && !b.started && !b.destroyed)
                {
                    b.started = true;
                    b.Call("Start");
                }
            foreach (MonoBehaviour b in live)
                if (b.enabled && b.started && !b.destroyed)
                    b.Call("Update");
            foreach (MonoBehaviour b in live)
                if (!b.destroyed)
                    b.StepCoroutines();
            foreach (MonoBehaviour b in live)
                if (b.enabled && b.started && !b.destroyed)
                    b.Call("LateUpdate");
            Input.EndFrame();
        }
    }
}
