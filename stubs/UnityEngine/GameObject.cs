// Stand-in for UnityEngine.GameObject and Component: a GameObject holds its components and
// Transform; adding a component to an active object in the scene wakes it as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool dontDestroyOnLoad;
        bool active = true;

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is kept as a tag here; Unity throws when a tag is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Always the active scene in this stub; in Unity this is the scene the object belongs to.
        /// </summary>
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Host.building) { }
        public GameObject(string name, params Type[] components) : this(name, Host.building)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool inScene, bool withTransform = true)
        {
            this.name = name;
            this.inScene = inScene;
            if (withTransform) SetTransform(new Transform());
            if (inScene) Host.AddRoot(this);
        }
        internal void SetTransform(Transform t)
        {
            transform = t;
            t.gameObject = this;
            components.Insert(0, t);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                var old = transform;
                var rt = (Transform)Activator.CreateInstance(type, true);
                rt.CopyFrom(old);
                components.Remove(old);
                SetTransform(rt);
                return rt;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in r.types) if (GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Host.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Hierarchy().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.components.OfType<T>());
            return list.ToArray();
        }

        /// <summary>This object and all below it, parents before children.</summary>
        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var g in child.gameObject.Hierarchy()) yield return g;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Hierarchy().Select(g => g.activeInHierarchy).ToList();
            active = value;
            Host.OnActiveChanged(this, before);
        }

        public bool CompareTag(string t) { return tag == t; }
        public void SendMessage(string methodName, object value = null) { Host.Send(this, methodName, value); }
        /// <summary>
        /// Matches the whole name only; Unity also takes a path with '/' and searches down the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Host.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
    }

    public class Component : Object
    {
        GameObject go;
        public GameObject gameObject { get => go; internal set { go = value; } }
        public Transform transform => go.transform;
        public new string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return go.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return go.GetComponentsInParent<T>(includeInactive); }
        public bool CompareTag(string t) { return go.CompareTag(t); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; Host.OnEnabledChanged(this); }
        }
        public bool isActiveAndEnabled => isEnabled && gameObject != null && gameObject.activeInHierarchy;
    }
}
