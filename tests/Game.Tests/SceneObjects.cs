using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Objects as a scene holds them: serialized fields are set before the object wakes.
/// </summary>
public static class SceneObjects
{
    /// <summary>A component on a new object, woken once its fields (name, value pairs) are set.</summary>
    public static T Make<T>(params object[] fields) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        Set(component, fields);
        go.SetActive(true);
        return component;
    }

    /// <summary>Sets private or public fields by name: Set(target, "_a", 1, "_b", 2).</summary>
    public static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            string name = (string)fields[i];
            FieldInfo field = null;
            for (Type t = target.GetType(); field == null && t != null; t = t.BaseType)
            {
                field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            }
            if (field == null)
            {
                throw new ArgumentException(target.GetType().Name + " has no field " + name);
            }
            field.SetValue(target, fields[i + 1]);
        }
        return target;
    }

    /// <summary>A placeholder clip of that many seconds.</summary>
    public static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
