// Stand-in of UnityEngine's Resources: prefabs from <ResourcesRoot>/<path>.prefab.json, text assets, blank art placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            Type type = systemTypeInstance ?? typeof(Object);
            string file = Path.Combine(UnityHost.ResourcesRoot, path);
            bool wantsObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsObject || type == typeof(Object))
            {
                var go = Prefab(path);
                if (go != null) return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
                // Unity's Resources.Load gives null without logging when nothing is at the path;
                // this stub logs an error first.
                if (wantsObject) { Debug.LogError("Resources.Load: no prefab at " + path); return null; }
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
                foreach (var ext in new[] { ".json", ".txt", ".bytes", ".xml", ".csv" })
                    if (File.Exists(file + ext))
                        return Cached("text:" + path, () => new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) });
            // A missing asset asked for as a plain Object gives a blank texture here, with a
            // warning, where Unity would give null.
            if (type == typeof(Object))
            {
                Debug.LogWarning("Resources.Load: no asset at " + path + ", a blank texture stands in");
                type = typeof(Texture2D);
            }
            // Other missing types, such as Sprite or Texture2D, also get a blank object here
            // instead of Unity's null; see Placeholder.
            return Cached(type.Name + ":" + path, () => Placeholder(type, path, file));
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (!cache.TryGetValue(key, out var o) || o == null) cache[key] = o = make();
            return o;
        }

        // Missing art: a blank object of the asked type (a picture's bytes are kept if the file is there).
        static Object Placeholder(Type type, string path, string file)
        {
            if (type == typeof(TextAsset)) { Debug.LogError("Resources.Load: no text asset at " + path); return null; }
            Texture2D Tex()
            {
                var t = new Texture2D(100, 100) { name = path };
                foreach (var ext in new[] { ".png", ".jpg" })
                    if (File.Exists(file + ext)) t.LoadImage(File.ReadAllBytes(file + ext));
                return t;
            }
            if (type == typeof(Sprite)) { var t = Tex(); return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f)); }
            if (type == typeof(Texture2D) || type == typeof(Texture)) return Tex();
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = path;
            return o;
        }

        /// <summary>
        /// Loads at once, so the request is already complete when returned, unlike Unity, where a
        /// ResourceRequest finishes over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { loaded = Load(path) };
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { loaded = Load(path, type) };
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        /// <summary>
        /// Does nothing here; Unity unloads assets no longer referenced, whereas this stub's cache
        /// goes on holding each object it has loaded.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        internal static GameObject Prefab(string path)
        {
            if (cache.TryGetValue("prefab:" + path, out var o)) return o as GameObject;
            string file = Path.Combine(UnityHost.ResourcesRoot, path + ".prefab.json");
            if (!File.Exists(file)) return null;
            try
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                    return new PrefabReader(path).Read(doc.RootElement, go => cache["prefab:" + path] = go);
            }
            catch (Exception e) when (e is JsonException || e is IOException)
            {
                Debug.LogError("Prefab " + path + ": " + e.Message);
                return null;
            }
        }
    }

    // Builds a template tree from prefab JSON: objects and components first, then the field values.
    sealed class PrefabReader
    {
        static readonly string[] prefixes = { "", "Selbenex.", "UnityEngine.", "UnityEngine.UI.", "UnityEngine.EventSystems." };
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        readonly string path;
        readonly List<Action> assignments = new List<Action>();
        GameObject root;

        internal PrefabReader(string path) { this.path = path; }

        internal GameObject Read(JsonElement json, Action<GameObject> register)
        {
            root = Build(json, null);
            register(root); // cached before the fields are set, so that a prefab may refer to itself
            foreach (var a in assignments) a();
            return root;
        }

        GameObject Build(JsonElement json, Transform parent)
        {
            var go = new GameObject(json.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", false);
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            if (json.TryGetProperty("active", out var act) && act.ValueKind == JsonValueKind.False) go.SetActive(false);
            if (json.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (json.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (json.TryGetProperty("components", out var comps))
                foreach (var p in comps.EnumerateObject())
                {
                    var type = FindType(p.Name);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogError("Prefab " + path + ": no component type " + p.Name + " (on " + go.name + ")");
                        continue;
                    }
                    var c = go.FindComponent(type) is Component existing && (existing is Transform || type == existing.GetType()) ? existing : go.AddComponent(type);
                    var values = p.Value.Clone();
                    assignments.Add(() => SetFields(c, values));
                }
            if (json.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray()) Build(child, go.transform);
            return go;
        }

        internal static Type FindType(string name)
        {
            lock (typeCache)
            {
                if (typeCache.TryGetValue(name, out var t)) return t;
                for (int pass = 0; pass < 2 && t == null; pass++)
                {
                    if (pass == 1) LoadReferencedAssemblies(); // the app's assembly may not be loaded yet
                    foreach (var prefix in prefixes)
                    {
                        foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                            if ((t = asm.GetType(prefix + name)) != null) break;
                        if (t != null) break;
                    }
                }
                return typeCache[name] = t;
            }
        }

        static bool referencesLoaded;
        static void LoadReferencedAssemblies()
        {
            if (referencesLoaded) return;
            referencesLoaded = true;
            var entry = Assembly.GetEntryAssembly();
            if (entry == null) return;
            foreach (var name in entry.GetReferencedAssemblies())
                try { Assembly.Load(name); } catch (Exception e) when (e is IOException || e is BadImageFormatException) { }
        }

        void SetFields(Component c, JsonElement values)
        {
            if (values.ValueKind != JsonValueKind.Object) return;
            foreach (var p in values.EnumerateObject())
            {
                FieldInfo field = null;
                PropertyInfo prop = null;
                for (var t = c.GetType(); t != null && field == null && prop == null; t = t.BaseType)
                {
                    const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    field = t.GetField(p.Name, all);
                    if (field == null) { prop = t.GetProperty(p.Name, all); if (prop != null && !prop.CanWrite) prop = null; }
                }
                Type ft = field?.FieldType ?? prop?.PropertyType;
                if (ft == null) { Debug.LogError("Prefab " + path + ": " + c.GetType().Name + " has no field " + p.Name); continue; }
                try
                {
                    object v = Convert(p.Value, ft);
                    if (field != null) field.SetValue(c, v); else prop.SetValue(c, v);
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    Debug.LogError("Prefab " + path + ": " + c.GetType().Name + "." + p.Name + ": " + (e.InnerException ?? e).Message);
                }
            }
        }

        object Convert(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t)) return Reference(v.GetString(), t);
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (t.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt32()) : Enum.Parse(t, v.GetString(), true);
            if (t.IsPrimitive || t == typeof(decimal))
                return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? v.GetString() : (object)v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (v.ValueKind == JsonValueKind.Array)
            {
                var f = new List<float>();
                if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color) || t == typeof(Color32)
                    || t == typeof(Quaternion) || t == typeof(Rect) || t == typeof(RectOffset))
                {
                    foreach (var e in v.EnumerateArray()) f.Add(e.GetSingle());
                    float F(int i, float d = 0f) => i < f.Count ? f[i] : d;
                    if (t == typeof(Vector2)) return new Vector2(F(0), F(1));
                    if (t == typeof(Vector3)) return new Vector3(F(0), F(1), F(2));
                    if (t == typeof(Vector4)) return new Vector4(F(0), F(1), F(2), F(3));
                    if (t == typeof(Color)) return new Color(F(0), F(1), F(2), F(3, 1f));
                    if (t == typeof(Color32)) return new Color32((byte)F(0), (byte)F(1), (byte)F(2), (byte)F(3, 255f));
                    if (t == typeof(Quaternion)) return f.Count == 4 ? new Quaternion(F(0), F(1), F(2), F(3)) : Quaternion.Euler(F(0), F(1), F(2));
                    if (t == typeof(Rect)) return new Rect(F(0), F(1), F(2), F(3));
                    return new RectOffset((int)F(0), (int)F(1), (int)F(2), (int)F(3));
                }
                if (t == typeof(AnimationCurve))
                {
                    var keys = new List<Keyframe>();
                    foreach (var k in v.EnumerateArray()) keys.Add(new Keyframe(k[0].GetSingle(), k[1].GetSingle()));
                    return new AnimationCurve(keys.ToArray());
                }
                Type et = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
                if (et == null) throw new ArgumentException("cannot take an array for " + t.Name);
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (var e in v.EnumerateArray()) list.Add(Convert(e, et));
                if (!t.IsArray) return list;
                var arr = Array.CreateInstance(et, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = Activator.CreateInstance(t, true);
                foreach (var p in v.EnumerateObject())
                {
                    var f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (f != null) f.SetValue(o, Convert(p.Value, f.FieldType));
                    else Debug.LogError("Prefab " + path + ": " + t.Name + " has no field " + p.Name);
                }
                return o;
            }
            throw new ArgumentException("cannot read " + v.GetRawText() + " as " + t.Name);
        }

        // "path/in/prefab" ("" = root) or "@Other/Prefab"; a component field gets that object's component.
        Object Reference(string r, Type t)
        {
            if (r == null) return null;
            GameObject go;
            if (r.StartsWith("@"))
            {
                string res = r.Substring(1);
                if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return Resources.Load(res, t);
                go = Resources.Prefab(res);
                if (go == null) { Debug.LogError("Prefab " + path + ": no prefab " + res); return null; }
            }
            else
            {
                var tr = root.transform.Find(r);
                if (tr == null) { Debug.LogError("Prefab " + path + ": no object at '" + r + "'"); return null; }
                go = tr.gameObject;
            }
            if (t == typeof(GameObject) || t == typeof(Object)) return go;
            var c = go.FindComponent(t);
            if (c == null) Debug.LogError("Prefab " + path + ": '" + r + "' has no " + t.Name);
            return c;
        }
    }
}
