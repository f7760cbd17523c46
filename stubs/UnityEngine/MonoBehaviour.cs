// Stand-in for the Unity engine: scripts, their message methods (called by name, as Unity
// does) and their coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

        internal bool awoken;
        internal bool started;
        List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines)
                c.done = true;
            coroutines.Clear();
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                // An inactive object's coroutines stay in the list and go on when it is active
                // again, whereas Unity stops the coroutines of an object that is deactivated.
                if (destroyed || !gameObject.activeInHierarchy)
                    return;
                try
                {
                    c.Step();
                }
                catch (Exception e)
                {
                    c.done = true;
                    Console.Error.WriteLine(e);
                }
            }
            coroutines.RemoveAll(delegate(Coroutine c) { return c.done; });
        }

        /// <summary>Calls a message method such as Awake or Update, public or not, if the script has one.</summary>
        internal void Call(string method)
        {
            Type type = GetType();
            string key = type.FullName + "." + method;
            MethodInfo info;
            if (!sMethods.TryGetValue(key, out info))
            {
                for (Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                sMethods[key] = info;
            }
            if (info != null)
            {
                try
                {
                    info.Invoke(this, null);
                }
                catch (TargetInvocationException e)
                {
                    // As in Unity, a script's exception is logged and the frame goes on.
                    Console.Error.WriteLine(e.InnerException);
                }
            }
        }


        internal override void OnRemoved()
        {
            if (awoken && !destroyed)
                Call("OnDestroy");
            StopAllCoroutines();
            base.OnRemoved();
        }
    }
}
