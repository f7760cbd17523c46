// Stand-in for the Unity engine: a game object with its components and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static bool deferAwake;

        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;

        public string tag = "Untagged";
        public int layer;
        internal bool inScene;
        Transform mTransform;

        public GameObject(string name) : this(name, !Resources.building)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            mTransform = new Transform();
            mTransform.gameObject = this;
            components.Add(mTransform);
            if (inScene)
                scene.Add(this);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>Unity 4: reads whether the object is active in the hierarchy.</summary>
        public bool active
        {
            get { return activeInHierarchy; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public void SetActiveRecursively(bool state)
        {
            activeSelf = state;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.SetActiveRecursively(state);
            if (state)
                Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            if (c is MonoBehaviour)
                InitLists(c);
            components.Add(c);
            Awaken(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T)
                    found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>
        /// Children that are inactive, and their components, are included here; Unity's
        /// GetComponentsInChildren without includeInactive skips inactive objects, and
        /// GetComponentInChildren above inherits the difference.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        /// <summary>
        /// Only each object's own name is compared, so a name such as "Parent/Child" finds nothing
        /// here, unlike Unity, which follows it as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in scene)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        /// <summary>As Unity's serializer does, a script's serialized lists start empty, not null.</summary>
        static void InitLists(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && f.FieldType.IsGenericType
                        && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
            c.OnRemoved();
        }

        internal void DestroyNow()
        {
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray())
                c.OnRemoved();
            destroyed = true;
            transform.parent = null;
            scene.Remove(this);
        }

        /// <summary>Calls Awake on the behaviours of an active, built hierarchy that have not had it yet.</summary>
        internal static void Awaken(GameObject root)
        {
            if (deferAwake || Resources.building || !root.inScene || !root.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>())
                if (!b.awoken && b.gameObject.activeInHierarchy && !b.destroyed)
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
        }
    }
}
