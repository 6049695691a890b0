// Stand-in of Unity's player loop: the host-facing side (frames, life cycle, coroutines, Invoke, deferred Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static partial class UnityHost
    {
        sealed class InvokeEntry
        {
            public MonoBehaviour target; public string method; public double due; public float repeat;
        }

        static readonly List<GameObject> objects = new List<GameObject>();      // live objects, in creation order
        static readonly List<Behaviour> behaviours = new List<Behaviour>();     // live behaviours, in creation order
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static float TimeStep { get; set; } = 1f / 30f;
        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested { get; set; }
        public static string SceneName { get; set; } = "Start";
        // As on Android: the app's folder holds persistentDataPath (files/) and, beside it, the PlayerPrefs file.
        internal static string AppPath { get; private set; } = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
        internal static string DataPath => Path.Combine(AppPath, "files");
        internal static string Version { get; private set; } = "1.0.0";

        public static void Configure(string appDataPath, string version)
        {
            if (!string.IsNullOrEmpty(appDataPath)) AppPath = Path.GetFullPath(appDataPath);
            if (!string.IsNullOrEmpty(version)) Version = version;
            Directory.CreateDirectory(DataPath);
        }

        public static List<GameObject> Roots() => objects.FindAll(g => !g.destroyed && g.transform.parent == null);

        public static int PendingWork
        {
            get
            {
                int n = Networking.HttpJob.Running;
                foreach (var c in coroutines.ToArray()) if (c.Pending) n++;
                foreach (var i in invokes) if (i.repeat < 0) n++;
                return n;
            }
        }

        // One frame: Start, Update, coroutines, Invokes, LateUpdate, end-of-frame coroutines, Destroy, time.
        public static void Frame()
        {
            // Unity's player loop also runs FixedUpdate, physics, animation and rendering each
            // frame; this loop calls only the script messages, coroutines, Invokes and pending
            // destroys below.
            Time.frameCount++;
            foreach (var b in behaviours.ToArray())
                if (b.onEnabled && !b.started && !b.destroyed) { b.started = true; Message(b, "Start"); }
            foreach (var b in behaviours.ToArray())
                if (b.onEnabled && b.started && !b.destroyed) Message(b, "Update");
            foreach (var c in coroutines.ToArray())
                if (c.Ready) c.Step();
            coroutines.RemoveAll(c => c.finished);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > Time.timeD + 1e-6 || !invokes.Contains(inv)) continue;
                if (inv.repeat < 0) invokes.Remove(inv); else inv.due += inv.repeat;
                var m = FindMethod(inv.target.GetType(), inv.method, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.target, m, null);
            }
            foreach (var b in behaviours.ToArray())
                if (b.onEnabled && b.started && !b.destroyed) Message(b, "LateUpdate");
            foreach (var c in coroutines.ToArray())
                if (c.AtEndOfFrame) c.Step();
            coroutines.RemoveAll(c => c.finished);
            foreach (var d in toDestroy.ToArray())
                if (d.Value <= Time.timeD + 1e-6) { toDestroy.Remove(d); DestroyNow(d.Key); }
            Time.timeD += Time.deltaTime;
        }

        // UnitySendMessage from the native side: the method on the components of the active object of that name.
        public static void SendMessage(string objectName, string methodName, string arg)
        {
            var go = GameObject.Find(objectName);
            if (go == null) { Debug.LogError("SendMessage: no active GameObject named " + objectName); return; }
            go.SendMessage(methodName, arg);
        }

        // ---- life cycle ----
        internal static void Register(GameObject go)
        {
            go.live = true;
            objects.Add(go);
            foreach (var c in go.components) if (c is Behaviour b) behaviours.Add(b);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b) { behaviours.Add(b); UpdateState(b); }
        }

        // Makes a finished clone live: registers its objects, then Awake/OnEnable where active.
        internal static void MakeLive(GameObject root)
        {
            foreach (var go in root.Tree(true)) Register(go);
            Refresh(root);
        }

        // Brings every behaviour under `root` in line with its object's active state.
        internal static void Refresh(GameObject root)
        {
            foreach (var go in root.Tree(true))
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b) UpdateState(b);
        }

        internal static void UpdateState(Behaviour b)
        {
            var go = b.gameObject;
            if (b.destroyed || go == null || go.destroyed || !go.live) return;
            if (!b.awoken && go.activeInHierarchy)
            {
                b.awoken = true;
                Message(b, "Awake");
                if (b.destroyed || go.destroyed) return;
            }
            bool want = b.awoken && b.enabled && go.activeInHierarchy;
            if (want && !b.onEnabled) { b.onEnabled = true; Message(b, "OnEnable"); }
            else if (!want && b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
            if (!go.activeInHierarchy && b is MonoBehaviour mb) StopCoroutines(mb, null);
        }

        internal static void Message(Behaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name, true);
            if (m == null) return;
            if (Call(b, m, null) is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        // A parameterless method declared on the type or a base type (any visibility), cached.
        static MethodInfo FindMethod(Type type, string name, bool cache)
        {
            if (cache && messages.TryGetValue((type, name), out var found)) return found;
            MethodInfo m = null;
            for (var t = type; t != null && m == null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (cache) messages[(type, name)] = m;
            return m;
        }

        // Calls a script method; an exception is logged and the loop goes on, as in Unity.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            var go = owner.gameObject;
            if (go == null || owner.destroyed || !go.live || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray())
                if (ReferenceEquals(c.owner, owner) && (routine == null || ReferenceEquals(c.routine, routine))) c.Stop();
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, due = Time.timeD + Math.Max(0f, time), repeat = repeat });
        }
        internal static void CancelInvokes(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) => toDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0f, t)));

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>(go.Tree(true));
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour b && b.onEnabled && !b.destroyed) { b.onEnabled = false; Message(b, "OnDisable"); }
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour b && b.awoken && !b.destroyed) { b.awoken = false; Message(b, "OnDestroy"); }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                foreach (var g in tree)
                {
                    foreach (var c in g.components) Forget(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component comp)
            {
                if (comp is Behaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
                    if (b.awoken) { b.awoken = false; Message(b, "OnDestroy"); }
                }
                comp.gameObject?.components.Remove(comp);
                Forget(comp);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b) behaviours.Remove(b);
            if (c is MonoBehaviour mb) { StopCoroutines(mb, null); CancelInvokes(mb, null); }
        }
    }
}
