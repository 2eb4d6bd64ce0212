// Stand-in for the engine's Resources: loads from <Application.dataPath>/Resources (names match without
// regard to case, as in the engine). Prefabs are JSON (<path>.prefab.json), loaded once into a template
// that lives outside the scene (no messages, not found by GameObject.Find) until Instantiate copies it.
// Text assets: .txt/.json/.bytes/.csv/.xml; audio clips: PCM .wav; ScriptableObjects: <path>.asset.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        private static readonly string[] s_textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            bool any = type == typeof(Object);
            Object found = null;
            if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) found = Cached(path, ".prefab.json", PrefabLoader.Load);
            if (found == null && (any || typeof(ScriptableObject).IsAssignableFrom(type)))
                found = Cached(path, ".asset.json", (file, p) => PrefabLoader.LoadAsset(file, p, any ? null : type));
            if (found == null && (any || type == typeof(AudioClip))) found = Cached(path, ".wav", (file, p) => AudioClip.FromWav(Path.GetFileName(p), File.ReadAllBytes(file)));
            if (found == null && (any || type == typeof(TextAsset)))
                foreach (string ext in s_textExtensions)
                    if ((found = Cached(path, ext, (file, p) => new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(p) })) != null) break;
            if (found is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return found != null && type.IsInstanceOfType(found) ? found : null;
        }

        private static Object Cached(string path, string extension, Func<string, string, Object> load)
        {
            string key = (path + extension).ToLowerInvariant();
            if (s_cache.TryGetValue(key, out Object o) && !o.m_destroyed) return o;
            string file = Resolve(path + extension);
            if (file == null) return null;
            o = load(file, path);
            if (o != null) s_cache[key] = o;
            return o;
        }

        // The file for a path relative to Resources/, matching each name without regard to case.
        private static string Resolve(string relative)
        {
            string dir = Path.Combine(Application.dataPath, "Resources");
            string exact = Path.Combine(dir, relative);
            if (File.Exists(exact)) return exact;
            string[] parts = relative.Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string next = null;
                foreach (string entry in Directory.EnumerateFileSystemEntries(dir))
                    if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase)) { next = entry; break; }
                if (next == null) return null;
                dir = next;
            }
            return File.Exists(dir) ? dir : null;
        }

        internal static void Reset() => s_cache.Clear();
    }

    // Builds prefab templates and ScriptableObjects from JSON. A component's or object's members are its
    // public or [SerializeField] fields, or public settable properties. Values: number, bool, string, enum
    // name, [x,y(,z)] vector, [r,g,b(,a)] color, [x,y,w,h] rect, arrays/lists of these, a JSON object for a
    // [Serializable] class, "@child/path" for an object or component inside the same prefab ("@" = the root),
    // or a Resources path (string) for any other engine object.
    internal static class PrefabLoader
    {
        private sealed class Context
        {
            public string path;
            public readonly List<Action<GameObject>> refs = new List<Action<GameObject>>();
        }

        private static readonly JsonDocumentOptions s_options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static Object Load(string file, string path)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), s_options);
            var ctx = new Context { path = path };
            GameObject root = Build(doc.RootElement, null, ctx, Path.GetFileName(path));
            foreach (Action<GameObject> resolve in ctx.refs) resolve(root);
            return root;
        }

        internal static Object LoadAsset(string file, string path, Type requested)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), s_options);
            JsonElement el = doc.RootElement;
            Type type = el.TryGetProperty("type", out JsonElement t) ? FindType(t.GetString()) : requested;
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type)) { Debug.LogError("Resources: no ScriptableObject type for " + path); return null; }
            ScriptableObject so = ScriptableObject.CreateInstance(type);
            so.name = Path.GetFileName(path);
            var ctx = new Context { path = path };
            foreach (JsonProperty p in el.EnumerateObject())
                if (p.Name != "type") SetMember(so, p.Name, p.Value, ctx);
            return so;
        }

        private static GameObject Build(JsonElement el, GameObject parent, Context ctx, string defaultName)
        {
            var go = new GameObject(Str(el, "name") ?? defaultName, true);
            if (parent != null) go.transform.AttachRaw(parent.transform);
            if (el.TryGetProperty("layer", out JsonElement v)) go.layer = v.GetInt32();
            if (el.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (el.TryGetProperty("active", out v)) go.m_activeSelf = v.GetBoolean();
            Transform tr = go.transform;
            if (el.TryGetProperty("position", out v)) tr.localPosition = (Vector3)Convert(v, typeof(Vector3), null, ctx);
            if (el.TryGetProperty("rotation", out v)) tr.localRotation = (Quaternion)Convert(v, typeof(Quaternion), null, ctx);
            if (el.TryGetProperty("scale", out v)) tr.localScale = (Vector3)Convert(v, typeof(Vector3), null, ctx);
            if (el.TryGetProperty("components", out v))
            {
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    string typeName = Str(ce, "type");
                    Type type = typeName == null ? null : FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogWarning("Prefab " + ctx.path + ": unknown component type '" + typeName + "' on " + go.name);
                        continue;
                    }
                    Component c = type == typeof(Transform) ? tr : EngineLoop.AddComponent(go, type, false);
                    foreach (JsonProperty p in ce.EnumerateObject())
                        if (p.Name != "type") SetMember(c, p.Name, p.Value, ctx);
                }
                // Components that a listed one requires (RequireComponent) and the file left out.
                foreach (Component c in go.m_components.ToArray())
                    foreach (RequireComponent rc in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                        foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                            if (req != null && go.GetComponent(req) == null) EngineLoop.AddComponent(go, req, false);
            }
            if (el.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray()) Build(child, go, ctx, "GameObject");
            return go;
        }

        private static string Str(JsonElement el, string name) =>
            el.ValueKind == JsonValueKind.Object && el.TryGetProperty(name, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        // A class by name (or full name) in the loaded assemblies; engine objects are preferred.
        internal static Type FindType(string name)
        {
            if (s_types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && (t.Name == name || t.FullName == name) && (found == null || typeof(Object).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(found)))
                        found = t;
            }
            if (found != null) s_types[name] = found;
            return found;
        }

        private static void SetMember(object target, string name, JsonElement value, Context ctx)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags);
                // A public field marked [NonSerialized] is still set from the file here, unlike
                // the engine's serializer, which skips it.
                if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly)
                {
                    f.SetValue(target, Convert(value, f.FieldType, x => f.SetValue(target, x), ctx));
                    return;
                }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, x => p.SetValue(target, x), ctx));
                    return;
                }
            }
            Debug.LogWarning("Prefab " + ctx.path + ": " + target.GetType().Name + " has no settable member '" + name + "'");
        }

        private static float[] Floats(JsonElement v)
        {
            var a = new float[v.GetArrayLength()];
            int i = 0;
            foreach (JsonElement e in v.EnumerateArray()) a[i++] = e.GetSingle();
            return a;
        }

        private static float At(float[] a, int i, float fallback) => i < a.Length ? a[i] : fallback;

        // 'set' stores a reference once the whole prefab is built.
        private static object Convert(JsonElement v, Type type, Action<object> set, Context ctx)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0;
            if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (t == typeof(Vector3)) { float[] a = Floats(v); return new Vector3(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0)); }
            if (t == typeof(Vector2)) { float[] a = Floats(v); return new Vector2(At(a, 0, 0), At(a, 1, 0)); }
            if (t == typeof(Color)) { float[] a = Floats(v); return new Color(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0), At(a, 3, 1)); }
            if (t == typeof(Rect)) { float[] a = Floats(v); return new Rect(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0), At(a, 3, 0)); }
            if (t == typeof(Quaternion))
            {
                float[] a = Floats(v);
                return a.Length == 4 ? new Quaternion(a[0], a[1], a[2], a[3]) : Quaternion.Euler(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0));
            }
            if (v.ValueKind == JsonValueKind.String && (typeof(Object).IsAssignableFrom(t) || t.IsInterface))
            {
                string s = v.GetString();
                if (!s.StartsWith("@")) return Resources.Load(s, t);
                ctx.refs.Add(root => set(Reference(root, s, t, ctx)));
                return null;
            }
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array arr = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement e in v.EnumerateArray()) { int index = i; arr.SetValue(Convert(e, et, x => arr.SetValue(x, index), ctx), i++); }
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement e in v.EnumerateArray()) { int index = list.Count; list.Add(Convert(e, et, x => list[index] = x, ctx)); }
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                // Any class or struct is filled from a JSON object here, whether or not it is
                // marked [Serializable], unlike the engine, which serializes only [Serializable]
                // classes.
                object o = t.IsValueType ? Activator.CreateInstance(t) : (t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t));
                foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, ctx);
                return o;
            }
            throw new FormatException("Prefab " + ctx.path + ": cannot read " + v.GetRawText() + " as " + t.Name);
        }

        private static object Reference(GameObject root, string reference, Type type, Context ctx)
        {
            string path = reference.Substring(1).Trim('/');
            Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (t == null) { Debug.LogWarning("Prefab " + ctx.path + ": no child '" + path + "'"); return null; }
            if (type.IsAssignableFrom(typeof(GameObject))) return t.gameObject;
            object c = t.gameObject.GetComponent(type);
            if (c == null) Debug.LogWarning("Prefab " + ctx.path + ": no " + type.Name + " on '" + path + "'");
            return c;
        }
    }
}
