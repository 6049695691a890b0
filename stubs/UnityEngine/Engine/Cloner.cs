// Stand-in of Unity's Instantiate: copies a GameObject tree and the fields Unity would serialize.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> placement)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                var copy = (Object)CloneAsset(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(srcRoot, map);
            root.name = srcRoot.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform))
                    CopyFields(src, pair.Value, map, 0);
            var t = root.transform;
            if (parent) t.SetParent(parent, worldSpace);
            if (placement != null) { t.position = placement.Item1; t.rotation = placement.Item2; }
            if (!parent || parent.gameObject.live) UnityHost.MakeLive(root);
            return map[original];
        }

        /// <summary>
        /// Assets are copied member by member, so the copy's list, array and class fields are the
        /// same objects as the original's and its non-serialized fields keep their values; Unity
        /// copies an asset through serialization, giving the copy its own collections.
        /// </summary>
        static object CloneAsset(Object o)
        {
            var m = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            var copy = (Object)m.Invoke(o, null);
            copy.NewId();
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            go.transform.CopyFrom(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = go.Attach(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                if (child.gameObject.destroyed) continue;
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        // Fields Unity serializes: public (not readonly, not [NonSerialized]) or [SerializeField], up the class chain.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var cached)) return cached;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        // The stand-in's own components keep their state in auto-properties, copied like Unity's serialized properties.
                        bool auto = f.IsDefined(typeof(CompilerGeneratedAttribute), false);
                        if (auto ? t.Assembly != typeof(Object).Assembly : !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (Serializable(f.FieldType)) list.Add(f);
                    }
                return fieldCache[type] = list.ToArray();
            }
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (typeof(IEnumerable).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null field stays null in the copy here; Unity's serializer gives a null array,
                // list or plain serializable class field a new empty instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return na;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) nl.Add(CopyValue(item, map, depth));
                    return nl;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum) return v;
            if (depth > 7) return null; // Unity's serialization depth limit
            object copy = type.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                copy = Activator.CreateInstance(type, true);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
