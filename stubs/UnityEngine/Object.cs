// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour (objects, Unity null, life cycle calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        internal virtual bool IsAlive { get { return !destroyed; } }

        static bool IsNull(Object o) { return (object)o == null || !o.IsAlive; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && !IsAlive); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }

        public static void Destroy(Object obj) { Host.ScheduleDestroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Host.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject;
            if ((object)go == null && obj is Component) go = ((Component)obj).gameObject;
            if ((object)go != null) go.transform.root.gameObject.dontDestroy = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal bool dontDestroy;
        string tagName = "Untagged";

        public GameObject(string name) : this(name, new Type[0]) { }
        // The callers pass no component types but typeof(RectTransform).
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Host.RegisterObject(this);
            // Any type other than RectTransform in components is ignored and no component is added
            // for it, unlike Unity, which adds a component of each listed type.
            Transform tr = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            tr.go = this;
            this.components.Add(tr);
            Host.RegisterComponent(tr);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.parentT)
                    if (!t.go.activeSelfFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            if (value) Host.Wake();
            else Host.StopInactiveCoroutines();
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            Host.RegisterComponent(c);
            Host.Wake();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T) return (T)(object)c;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return transform.FirstInChildren<T>(); }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            transform.Collect(list);
            return list.ToArray();
        }

        public void SendMessage(string methodName)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                if (Messages.Call(c, methodName)) found = true;
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// An undefined tag simply finds nothing and gives null in this stub, unlike Unity, which
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.ActiveObjects()) if (go.tag == tag) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        internal override bool IsAlive { get { return !destroyed && (object)go != null && !go.destroyed; } }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }

        // Engine components that keep per-object state fix it up after Instantiate copied them.
        internal virtual void OnCloned() { }
        // Engine work each frame (particles), between the coroutines and LateUpdate.
        internal virtual void EngineUpdate(float dt) { }
    }

    public class Behaviour : Component
    {
        public bool isActiveAndEnabled { get { return IsAlive && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }

        internal override void OnCloned() { awoken = false; started = false; }
    }

    // Calls Unity messages (private too) by name.
    internal static class Messages
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // The method of that name without parameters, declared on the type or a base type.
        internal static MethodInfo Find(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo m;
            if (cache.TryGetValue(key, out m)) return m;
            m = null;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == 0) { m = mi; break; }
            cache[key] = m;
            return m;
        }

        // Returns false if there is no such method.
        internal static bool Call(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            Invoke(c, m);
            return true;
        }

        internal static void Invoke(Component c, MethodInfo m)
        {
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Host.LogException(e.InnerException); }
        }
    }
}
