/*
 * Loads a resource by path and clones it. The typed forms cast the clone or fetch a component from
 * it, and the template form puts its clone under the template's parent.
 */
using UnityEngine;

namespace Jalrinor.Res
{
    /// <summary>
    /// Instantiates prefabs by resource path, or clones a scene template beside itself.
    /// </summary>
    public static class ResManager
    {
        public static Object Instantiate(string path)
        {
            return Object.Instantiate(Resources.Load(path));
        }

        public static T Instantiate<T>(string path) where T : Object
        {
            return (T)Instantiate(path);
        }

        public static T InstantiateComponent<T>(string path)
        {
            // The cast requires the loaded resource to be a GameObject.
            return ((GameObject)Instantiate(path)).GetComponent<T>();
        }

        public static T InstantiateComponent<T>(GameObject template)
        {
            GameObject go = (GameObject)Object.Instantiate(template);
            go.transform.parent = template.transform.parent;
            return go.GetComponent<T>();
        }
    }
}
