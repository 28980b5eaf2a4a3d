/*
 * Lets flow code push values into UI components and read them back without knowing the component's
 * type. Typed setters and getters are registered once in the static constructor, keyed by
 * component type and value type. Each lookup walks the component's class chain to find a match.
 * TrySetValue and CanValueBeSetFrom report a missing pair, SetValue logs it, and GetValue falls
 * back to the default value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Which UI components take or give which kind of value, keyed by (component type, value type):
    /// a Text shows a string or a number and gives its string, an Image shows a Sprite and a RawImage
    /// a Texture2D. A subclass of a component works as the component does; other pairs are refused.
    /// </summary>
    public static class UIConnectors
    {
        /// <summary>
        /// Stored delegates are the Action&lt;UIBehaviour, TValue&gt; and Func&lt;UIBehaviour,
        /// TValue&gt; wrappers that AddSetter and AddGetter build, which is the type Find casts
        /// back to.
        /// </summary>
        private static readonly Dictionary<TypePairKey, Delegate> _setters = new Dictionary<TypePairKey, Delegate>();
        private static readonly Dictionary<TypePairKey, Delegate> _getters = new Dictionary<TypePairKey, Delegate>();

        static UIConnectors()
        {
            SetPropertyDelegate<Text, string> setText = new SetPropertyDelegate<Text, string>("text");
            AddSetter<Text, string>(setText.Set);
            // Numbers are turned into text with ToString in the current culture.
            AddSetter<Text, int>((t, v) => setText.Set(t, v.ToString()));
            AddSetter<Text, float>((t, v) => setText.Set(t, v.ToString()));
            AddSetter<Text, double>((t, v) => setText.Set(t, v.ToString()));
            AddGetter<Text, string>(new GetPropertyDelegate<Text, string>("text").Get);
            AddSetter<Image, Sprite>(new SetPropertyDelegate<Image, Sprite>("sprite").Set);
            AddSetter<RawImage, Texture2D>((r, v) => r.texture = v);
        }

        private static void AddSetter<TComponent, TValue>(Action<TComponent, TValue> set) where TComponent : UIBehaviour
        {
            // The wrapper casts the component back to TComponent. A later registration for the
            // same pair overwrites the earlier one.
            _setters[new TypePairKey(typeof(TComponent), typeof(TValue))] = (Action<UIBehaviour, TValue>)((c, v) => set((TComponent)c, v));
        }

        private static void AddGetter<TComponent, TValue>(Func<TComponent, TValue> get) where TComponent : UIBehaviour
        {
            _getters[new TypePairKey(typeof(TComponent), typeof(TValue))] = (Func<UIBehaviour, TValue>)(c => get((TComponent)c));
        }

        private static TDelegate Find<TDelegate>(Dictionary<TypePairKey, Delegate> table, UIBehaviour component, Type valueType) where TDelegate : class
        {
            // A null component starts with no type and finds nothing. A subclass of Text misses on
            // its own type, then matches Text one step up.
            for (Type t = component != null ? component.GetType() : null; t != null; t = t.BaseType)
            {
                Delegate found;
                // The value type must match exactly, since only the component type is walked. A
                // long value on a Text finds nothing even though int is registered.
                if (table.TryGetValue(new TypePairKey(t, valueType), out found))
                {
                    return found as TDelegate;
                }
            }
            return null;
        }

        public static bool CanValueBeSetFrom<T>(UIBehaviour component)
        {
            return Find<Action<UIBehaviour, T>>(_setters, component, typeof(T)) != null;
        }

        public static bool CanGetValueOf<T>(UIBehaviour component)
        {
            return Find<Func<UIBehaviour, T>>(_getters, component, typeof(T)) != null;
        }

        public static bool TrySetValue<T>(UIBehaviour component, T value)
        {
            Action<UIBehaviour, T> set = Find<Action<UIBehaviour, T>>(_setters, component, typeof(T));
            if (set == null)
            {
                return false;
            }
            set(component, value);
            // True means a registered setter ran; the setter's own effect is not checked.
            return true;
        }

        public static void SetValue<T>(UIBehaviour component, T value)
        {
            if (!TrySetValue(component, value))
            {
                Debug.LogErrorFormat("[Lorrorio.Flow.UIConnectors] A {0} value cannot be set on {1}.", typeof(T).Name, component);
            }
        }

        public static T GetValue<T>(UIBehaviour component)
        {
            Func<UIBehaviour, T> get = Find<Func<UIBehaviour, T>>(_getters, component, typeof(T));
            // Only string can be read from a Text, so GetValue<int> on a Text returns 0.
            return get != null ? get(component) : default(T);
        }
    }
}
