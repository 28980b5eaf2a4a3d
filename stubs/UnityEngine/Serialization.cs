// Stand-in for the Unity engine's serializer rules (no Unity code; written for this project's callers):
// which fields are serialized, the non-null values it leaves in them, and the deep copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// The field list is cached per type and shared by ApplyDefaults and CopyFields; both walk
    /// nested serializable values recursively, counting depth against MaxDepth, while Copy returns
    /// engine objects held in fields unchanged or remapped through the map, never copying them.
    /// </summary>
    internal static class Serialization
    {
        /// <summary>
        /// Unity's serializer allows ten levels of nesting; here ApplyDefaults and Copy stop after
        /// depth seven.
        /// </summary>
        private const int MaxDepth = 7;
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        private static bool IsStub(Type t) { return t.Assembly == typeof(Object).Assembly; }

        /// <summary>The serialized fields of a type: public or [SerializeField], not [NonSerialized], of a
        /// serializable type. The engine's own types keep every field that is not [NonSerialized].</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (!s_fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(f))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                s_fields[type] = fields;
            }
            return fields;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            if (IsStub(f.DeclaringType))
            {
                return true;
            }
            return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType, true);
        }

        internal static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            }
            return IsSerializableValue(t);
        }

        /// <summary>A [Serializable] class or struct of the game or the engine (not a framework collection or delegate).</summary>
        private static bool IsSerializableValue(Type t)
        {
            if (t.IsInterface || t.IsAbstract || t.IsPointer || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly)
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && IsStub(t));
        }

        private static object Create(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }

        private static bool NeedsInstance(Type t) { return !t.IsValueType && !typeof(Object).IsAssignableFrom(t) && IsSerializableValue(t); }

        /// <summary>Fills null serialized strings, arrays, lists and serializable class values, as the serializer leaves them.</summary>
        internal static void ApplyDefaults(object obj) { ApplyDefaults(obj, 0); }

        private static void ApplyDefaults(object obj, int depth)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (IsStub(f.DeclaringType) && depth == 0 && obj is Object)
                {
                    continue;
                }
                object value = f.GetValue(obj);
                Type t = f.FieldType;
                if (value == null)
                {
                    if (t == typeof(string))
                    {
                        value = "";
                    }
                    else if (t.IsArray)
                    {
                        value = Array.CreateInstance(t.GetElementType(), 0);
                    }
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        value = Activator.CreateInstance(t);
                    }
                    else if (NeedsInstance(t) && depth < MaxDepth)
                    {
                        value = Create(t);
                    }
                    else
                    {
                        continue;
                    }
                    f.SetValue(obj, value);
                }
                if (NeedsInstance(t))
                {
                    ApplyDefaults(value, depth + 1);
                }
                else if (t.IsValueType && !IsStub(t) && IsSerializableValue(t))
                {
                    // A struct is filled in a boxed copy, then written back.
                    ApplyDefaults(value, depth + 1);
                    f.SetValue(obj, value);
                }
                else if (value is IList list && !(value is string))
                {
                    Type element = t.IsArray ? t.GetElementType() : (t.IsGenericType ? t.GetGenericArguments()[0] : null);
                    if (element != null && NeedsInstance(element))
                    {
                        for (int i = 0; i < list.Count; ++i)
                        {
                            if (list[i] == null)
                            {
                                list[i] = Create(element);
                            }
                            ApplyDefaults(list[i], depth + 1);
                        }
                    }
                }
            }
        }

        /// <summary>Copies the serialized fields of src into dst; references to objects in map are remapped.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                f.SetValue(dst, Copy(f.GetValue(src), map, 0));
            }
        }

        internal static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || depth > MaxDepth || (t.IsValueType && IsStub(t)))
            {
                // Past MaxDepth the value is returned as it is, so the copy shares that object
                // with the source, whereas Unity's serializer drops values nested that deep.
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; ++i)
                {
                    copy.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(Copy(item, map, depth + 1));
                }
                return copy;
            }
            if (!IsSerializableValue(t))
            {
                return value;
            }
            object result = t.IsValueType ? value : Create(t);
            foreach (FieldInfo f in Fields(t))
            {
                f.SetValue(result, Copy(f.GetValue(value), map, depth + 1));
            }
            return result;
        }
    }
}
