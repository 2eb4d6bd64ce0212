// Stand-in for the engine's Object: name, instance id, the engine's null (a destroyed object equals null),
// Instantiate (a deep copy of an object, its children and components) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;
        /// <summary>
        /// Ids here count up from one for every object. Unity gives objects created at runtime
        /// negative ids, so the numbers differ even though each id stays unique.
        /// </summary>
        private readonly int m_instanceId = ++s_nextId;
        private string m_name;
        internal bool m_destroyed;

        public virtual string name { get => m_name; set => m_name = value; }
        public int GetInstanceID() => m_instanceId;
        public override int GetHashCode() => m_instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;
        public static implicit operator bool(Object o) => Alive(o);

        // As the engine: a destroyed object compares equal to null, two live objects by reference.
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
            if (an && bn) return true;
            if (bn) return a.m_destroyed;
            if (an) return b.m_destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && m_destroyed);

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, default, default);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, true, position, rotation);

        // Destroy happens at the end of the current frame (or t seconds of game time later).
        public static void Destroy(Object obj, float t = 0f) { if (!ReferenceEquals(obj, null)) EngineLoop.QueueDestroy(obj, t); }
        /// <summary>
        /// allowDestroyingAssets is ignored in this stub. Unity refuses to destroy an asset unless
        /// it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (!ReferenceEquals(obj, null)) EngineLoop.DestroyNow(obj); }

        // There is one scene and no scene loading here: the mark is kept but nothing unloads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object's GameObject gets the mark here, whether it is a root or a child. Unity
            // applies DontDestroyOnLoad only to root GameObjects and warns when it is given a
            // child.
            if (go != null) go.m_dontDestroyOnLoad = true;
        }
    }

    // Deep copy for Instantiate. Every field of every component is copied (private and inherited ones too,
    // except [NonSerialized] ones and delegates, which the engine never copies); references to objects inside
    // the copied hierarchy point to their copies, also inside arrays, lists and dictionaries; [Serializable]
    // class instances in serialized fields are copied as the engine does; other references are kept.
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)(original is ScriptableObject ? ScriptableObject.CreateInstance(original.GetType()) : Activator.CreateInstance(original.GetType(), true));
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = CopyTree(src, map);
            var comps = new List<KeyValuePair<object, object>>();
            foreach (var kv in map) if (kv.Key is Component && !(kv.Key is Transform)) comps.Add(kv);
            foreach (var kv in comps) CopyFields(kv.Key, kv.Value, map);
            root.name = src.name + "(Clone)";
            Transform t = root.transform, st = src.transform;
            if (parent != null) t.AttachRaw(parent);
            if (placed) { t.position = position; t.rotation = rotation; }
            else if (parent == null) { t.localPosition = st.position; t.localRotation = st.rotation; }
            root.SetLive();
            if (root.activeInHierarchy) EngineLoop.SetTreeActive(root, true);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { layer = src.layer, tag = src.tag };
            go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.m_components)
                if (!(c is Transform) && !c.m_destroyed) map[c] = EngineLoop.AddComponent(go, c.GetType(), false);
            foreach (Transform child in st.m_children)
                if (!child.m_destroyed) CopyTree(child.gameObject, map).transform.AttachRaw(t);
            return go;
        }

        private static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue; // engine bookkeeping
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            }
            return s_fields[type] = list.ToArray();
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, f.IsPublic || f.IsDefined(typeof(SerializeField), true)));
        }

        private static object CopyValue(object v, Dictionary<object, object> map, bool serialized)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Object) return v;
            Type type = v.GetType();
            if (v is Array a)
            {
                Array arr = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, serialized), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) list.Add(CopyValue(e, map, serialized));
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var dict = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in (IDictionary)v) dict[CopyValue(e.Key, map, serialized)] = CopyValue(e.Value, map, serialized);
                return dict;
            }
            if (serialized && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
