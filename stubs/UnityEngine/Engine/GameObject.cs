// Stand-in of UnityEngine's GameObject (plain, no rendering): components, active state, lookups.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [ThreadStatic] internal static GameObject adding; // the object a component's constructor belongs to
        internal readonly List<Component> components = new List<Component>();
        internal bool live;   // false for templates loaded by Resources.Load and for clones under construction
        bool activeFlag = true;
        readonly RectTransform rectTransform;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool live)
        {
            this.name = name;
            // Every object made here gets a RectTransform, whereas Unity gives a new GameObject a
            // plain Transform.
            rectTransform = (RectTransform)Attach(typeof(RectTransform));
            if (live) UnityHost.Register(this);
        }

        public Transform transform => rectTransform;
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (rectTransform.parent == null || rectTransform.parent.gameObject.activeInHierarchy);
        [Obsolete("use SetActive / activeSelf / activeInHierarchy")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            activeFlag = value;
            if (live) UnityHost.Refresh(this);
        }

        // Creates the component with `adding` set so that its constructor already sees its GameObject.
        internal Component Attach(Type t)
        {
            var saved = adding;
            adding = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(t, true); }
            finally { adding = saved; }
            c.Bind(this);
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type t)
        {
            if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
            {
                Debug.LogError("AddComponent: " + t + " is not a component type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(t)) return rectTransform;
            foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && FindComponent(req) == null) AddComponent(req);
            var c = Attach(t);
            if (live) UnityHost.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component FindComponent(Type t)
        {
            foreach (var c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }

        // Pre-order walk of this object and its descendants (optionally only the active ones).
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in rectTransform.children.ToArray())
                foreach (var go in child.gameObject.Tree(includeInactive)) yield return go;
        }

        internal Component FindInChildren(Type t, bool includeInactive)
        {
            foreach (var go in Tree(includeInactive))
            {
                var c = go.FindComponent(t);
                if (c != null) return c;
            }
            return null;
        }

        public Component GetComponent(Type type) => FindComponent(type);
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)FindComponent(typeof(T));
        public Component[] GetComponents(Type type) => Collect<Component>(type, new[] { this });
        public T[] GetComponents<T>() => Collect<T>(typeof(T), new[] { this });
        public Component GetComponentInChildren(Type type) => FindInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => FindInChildren(type, includeInactive);
        public T GetComponentInChildren<T>() => (T)(object)FindInChildren(typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)FindInChildren(typeof(T), includeInactive);
        public T[] GetComponentsInChildren<T>() => Collect<T>(typeof(T), Tree(false));
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(typeof(T), Tree(includeInactive));
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Collect<Component>(type, Tree(includeInactive));
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T), false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type t, bool includeInactive = false)
        {
            for (Transform tr = rectTransform; tr != null; tr = tr.parent)
            {
                if (!includeInactive && !tr.gameObject.activeInHierarchy) continue;
                var c = tr.gameObject.FindComponent(t);
                if (c != null) return c;
            }
            return null;
        }
        static T[] Collect<T>(Type t, IEnumerable<GameObject> gos)
        {
            var list = new List<T>();
            foreach (var go in gos)
                foreach (var c in go.components)
                    if (!c.destroyed && t.IsInstanceOfType(c)) list.Add((T)(object)c);
            return list.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = null;
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == methodName && mi.GetParameters().Length <= 1) { m = mi; break; }
                    if (m == null) continue;
                    received = true;
                    UnityHost.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
                    break;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                foreach (var root in UnityHost.Roots())
                {
                    if (!root.activeInHierarchy || (slash < 0 ? root.name != path : root.name != path.Substring(0, slash))) continue;
                    if (slash < 0) return root;
                    var t = root.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var root in UnityHost.Roots())
                foreach (var go in root.Tree(false))
                    if (go.name == name) return go;
            return null;
        }

        /// <summary>
        /// A tag that no object has gives null here, and so does a tag that is not defined; Unity
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var root in UnityHost.Roots())
                foreach (var go in root.Tree(false))
                    if (go.tag == tag) return go;
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
