// Stand-in for Unity's JsonUtility (engine; not rebuilt): public and [SerializeField] fields, nested [Serializable] types, arrays, List<T>, enums as numbers; through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Unity also has a prettyPrint overload; this stub only writes compact JSON.
        /// </summary>
        public static string ToJson(object obj) => obj == null ? "" : WriteObject(obj).ToJsonString(Options);

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            // Unity rejects a MonoBehaviour or ScriptableObject type here with an
            // ArgumentException; this stub builds one anyway.
            object obj = Create(typeof(T));
            // When the JSON is not an object, this stub returns the new object unfilled, where
            // Unity throws an ArgumentException.
            Populate(JsonNode.Parse(json) as JsonObject, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            Populate(JsonNode.Parse(json) as JsonObject, objectToOverwrite);
        }

        // ---- which fields ----

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (IsSerializable(f.FieldType)) yield return f;
                }
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            // Unity drops arrays or lists whose elements are themselves arrays or lists; this stub
            // serializes them recursively.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            // Unity writes UnityEngine.Object references as instance IDs; this stub leaves such
            // fields out of the JSON entirely.
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        private static object Create(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        // ---- writing ----

        private static JsonObject WriteObject(object obj)
        {
            var jo = new JsonObject();
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
                jo[f.Name] = WriteValue(f.GetValue(obj), f.FieldType);
            return jo;
        }

        private static JsonNode WriteValue(object value, Type type)
        {
            if (type == typeof(string)) return JsonValue.Create((string)value ?? "");
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
            if (type == typeof(bool)) return JsonValue.Create((bool)value);
            if (type == typeof(float)) return JsonValue.Create((float)value);
            if (type == typeof(double)) return JsonValue.Create((double)value);
            if (type == typeof(char)) return JsonValue.Create((int)(char)value);
            if (type.IsPrimitive) return JsonValue.Create(Convert.ToDecimal(value));
            if (type.IsArray || value is IList)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var ja = new JsonArray();
                if (value != null) foreach (object item in (IList)value) ja.Add(WriteValue(item, element));
                return ja;
            }
            if (type.IsArray || type.IsGenericType) return new JsonArray();
            // Unity caps this nesting of default objects at a fixed depth; this stub has no cap.
            return WriteObject(value ?? Create(type));
        }

        // ---- reading ----

        private static void Populate(JsonObject jo, object target)
        {
            if (jo == null) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
                if (jo.TryGetPropertyValue(f.Name, out JsonNode node))
                    f.SetValue(target, ReadValue(node, f.FieldType, f.GetValue(target)));
        }

        private static object ReadValue(JsonNode node, Type type, object existing)
        {
            if (node == null) return type == typeof(string) || !type.IsValueType ? null : existing;
            if (type == typeof(string)) return node is JsonValue sv && sv.GetValueKind() == JsonValueKind.String ? sv.GetValue<string>() : node.ToJsonString();
            if (type == typeof(bool))
            {
                JsonValueKind kind = node.GetValueKind();
                return kind == JsonValueKind.True || (kind == JsonValueKind.Number && ToDouble(node) != 0);
            }
            if (type.IsEnum) return Enum.ToObject(type, (long)ToDouble(node));
            if (type == typeof(float)) return (float)ToDouble(node);
            if (type == typeof(double)) return ToDouble(node);
            if (type == typeof(long) && node.GetValueKind() == JsonValueKind.Number && node.AsValue().TryGetValue(out long l)) return l;
            if (type.IsPrimitive) return Convert.ChangeType(Math.Round(ToDouble(node)), type, CultureInfo.InvariantCulture);
            if (type.IsArray)
            {
                if (!(node is JsonArray ja)) return existing;
                Array array = Array.CreateInstance(type.GetElementType(), ja.Count);
                for (int i = 0; i < ja.Count; i++) array.SetValue(ReadValue(ja[i], type.GetElementType(), null), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (!(node is JsonArray ja)) return existing;
                var list = (IList)Activator.CreateInstance(type);
                Type element = type.GetGenericArguments()[0];
                foreach (JsonNode item in ja) list.Add(ReadValue(item, element, null));
                return list;
            }
            if (!(node is JsonObject jo)) return existing;
            object obj = existing ?? Create(type);
            Populate(jo, obj);
            return obj;
        }

        private static double ToDouble(JsonNode node)
        {
            switch (node.GetValueKind())
            {
                case JsonValueKind.Number: return node.GetValue<double>();
                case JsonValueKind.String: return double.TryParse(node.GetValue<string>(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
                case JsonValueKind.True: return 1;
                default: return 0;
            }
        }
    }
}
