// Stand-in for the Unity engine's JsonUtility (no Unity code; written for this project's callers): maps the
// serialized fields (public or [SerializeField]) as the engine's serializer does; System.Text.Json parses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            object obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                ReadFields(doc.RootElement, objectToOverwrite);
            }
        }

        private static void ReadFields(JsonElement e, object obj)
        {
            if (e.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (FieldInfo f in Serialization.Fields(obj.GetType()))
            {
                if (e.TryGetProperty(f.Name, out JsonElement value))
                {
                    f.SetValue(obj, Read(value, f.FieldType, f.GetValue(obj)));
                }
            }
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static object Read(JsonElement e, Type t, object existing)
        {
            if (t == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : existing;
            }
            if (t.IsEnum)
            {
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            }
            if (t == typeof(bool))
            {
                return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            }
            if (t.IsPrimitive)
            {
                return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                // A reference field found in the JSON is always set to null here; Unity resolves
                // the written instanceID back to the referenced object.
                return null;
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                if (e.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        items.Add(Read(item, element, null));
                    }
                }
                if (!t.IsArray)
                {
                    return items;
                }
                Array array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            object value = existing ?? Activator.CreateInstance(t, true);
            ReadFields(e, value);
            return value;
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                {
                    WriteFields(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void WriteFields(Utf8JsonWriter w, object obj)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            w.WriteStartObject();
            foreach (FieldInfo f in Serialization.Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                Write(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        private static void Write(Utf8JsonWriter w, object value, Type t)
        {
            switch (value)
            {
                case string s:
                    w.WriteStringValue(s);
                    return;
                case bool b:
                    w.WriteBooleanValue(b);
                    return;
                case Enum en:
                    w.WriteNumberValue(Convert.ToInt64(en));
                    return;
                case Object o:
                case null when typeof(Object).IsAssignableFrom(t):
                    w.WriteStartObject();
                    w.WriteNumber("instanceID", value is Object o2 && o2 ? o2.GetInstanceID() : 0);
                    w.WriteEndObject();
                    return;
                case IList list:
                    w.WriteStartArray();
                    Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    foreach (object item in list)
                    {
                        Write(w, item, element);
                    }
                    w.WriteEndArray();
                    return;
            }
            if (value == null)
            {
                if (t == typeof(string))
                {
                    w.WriteStringValue("");
                }
                else if (t.IsArray || typeof(IList).IsAssignableFrom(t))
                {
                    w.WriteStartArray();
                    w.WriteEndArray();
                }
                else
                {
                    w.WriteStartObject();
                    w.WriteEndObject();
                }
                return;
            }
            if (t.IsPrimitive)
            {
                w.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                return;
            }
            WriteFields(w, value);
        }
    }
}
