// Stand-in for the engine's JsonUtility: the engine's field rules (public or [SerializeField] fields of
// [Serializable] types, enums as numbers, no properties), handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_compact = CreateOptions(false);
        private static readonly JsonSerializerOptions s_pretty = CreateOptions(true);

        private static JsonSerializerOptions CreateOptions(bool indented)
        {
            var options = new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                AllowTrailingCommas = true,
                ReadCommentHandling = JsonCommentHandling.Skip,
                NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            };
            options.Converters.Add(new FieldObjectConverterFactory());
            return options;
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            // Here System.Text.Json writes a primitive, string, array or list as a JSON value or
            // array, and writes an engine object of any kind. The engine writes such values as an
            // object of their public fields, which gives {}. It also throws for an engine object
            // that is not a MonoBehaviour or ScriptableObject.
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_pretty : s_compact);
        }

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            try
            {
                // This call does not refuse an abstract type or one derived from the engine's
                // Object, whereas the engine throws ArgumentException for both before it parses
                // anything.
                return JsonSerializer.Deserialize(json, type, s_compact);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        // Fields named in the text are set on the given object; the others keep their values.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException(nameof(objectToOverwrite));
            }
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            // No check is made on the kind of target, whereas the engine throws ArgumentException
            // when asked to overwrite an engine object other than a MonoBehaviour or
            // ScriptableObject.
            var reader = new Utf8JsonReader(Encoding.UTF8.GetBytes(json),
                new JsonReaderOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            try
            {
                reader.Read();
                FieldRules.Populate(ref reader, objectToOverwrite, s_compact);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }

    // Which types and fields the engine's serializer takes.
    internal static class FieldRules
    {
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> s_fields = new ConcurrentDictionary<Type, FieldInfo[]>();
        private static readonly Type s_engineObject = typeof(FieldRules).Assembly.GetType("UnityEngine.Object");

        private static bool IsEngineObject(Type t) => s_engineObject != null && s_engineObject.IsAssignableFrom(t);

        // A class or struct written as a JSON object field by field (not a primitive, string, enum or collection).
        public static bool IsFieldObject(Type t) =>
            !t.IsPrimitive && !t.IsEnum && !t.IsArray && !t.IsInterface && !t.IsAbstract && !t.IsPointer
            && t != typeof(string) && t != typeof(object) && t != typeof(decimal)
            && Nullable.GetUnderlyingType(t) == null && !t.ContainsGenericParameters
            && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly;

        private static bool IsListType(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static bool IsSerializableValue(Type t, bool allowCollection)
        {
            if (t.IsEnum || t == typeof(string) || (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr)))
            {
                return true;
            }
            if (t.IsArray || IsListType(t))
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return allowCollection && (!t.IsArray || t.GetArrayRank() == 1) && IsSerializableValue(element, false);
            }
            // A field whose type derives from the engine's Object is dropped here, whereas the
            // engine writes such a reference as its instance ID.
            return IsFieldObject(t) && !IsEngineObject(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        public static FieldInfo[] Fields(Type type) => s_fields.GetOrAdd(type, t =>
        {
            var chain = new List<Type>();
            for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
            {
                if (!(c.Namespace == "UnityEngine" && IsEngineObject(c)))
                {
                    chain.Insert(0, c);
                }
            }
            var result = new List<FieldInfo>();
            foreach (Type c in chain)
            {
                foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        && IsSerializableValue(f.FieldType, true))
                    {
                        result.Add(f);
                    }
                }
            }
            return result.ToArray();
        });

        public static object Create(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // The engine writes no nulls: an empty string, an empty collection, or a fresh object (up to its depth limit).
        public static object WrittenValue(object value, Type t, int depth)
        {
            if (value != null)
            {
                return value;
            }
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsListType(t) || depth < 10)
            {
                return Create(t);
            }
            return null;
        }

        public static void Populate(ref Utf8JsonReader reader, object target, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException("expected an object for " + target.GetType().Name);
            }
            FieldInfo[] fields = Fields(target.GetType());
            while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
            {
                string name = reader.GetString();
                reader.Read();
                FieldInfo field = Array.Find(fields, f => f.Name == name);
                if (field == null || (reader.TokenType == JsonTokenType.Null && field.FieldType.IsValueType))
                {
                    reader.Skip();
                    continue;
                }
                field.SetValue(target, JsonSerializer.Deserialize(ref reader, field.FieldType, options));
            }
        }
    }

    internal sealed class FieldObjectConverterFactory : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert) => FieldRules.IsFieldObject(typeToConvert);

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options) =>
            (JsonConverter)Activator.CreateInstance(typeof(FieldObjectConverter<>).MakeGenericType(typeToConvert));
    }

    internal sealed class FieldObjectConverter<T> : JsonConverter<T>
    {
        public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null)
            {
                return default(T);
            }
            object boxed = FieldRules.Create(typeToConvert);
            FieldRules.Populate(ref reader, boxed, options);
            return (T)boxed;
        }

        public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in FieldRules.Fields(value.GetType()))
            {
                writer.WritePropertyName(f.Name);
                JsonSerializer.Serialize(writer, FieldRules.WrittenValue(f.GetValue(value), f.FieldType, writer.CurrentDepth), f.FieldType, options);
            }
            writer.WriteEndObject();
        }
    }
}
