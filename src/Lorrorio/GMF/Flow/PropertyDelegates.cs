/*
 * Turns a named public property of TInstance into typed getter and setter delegates, so that reads
 * and writes need no reflection per call. The abstract base keeps static caches keyed by property
 * name, and the three sealed subclasses choose in their constructors which of the two delegates to
 * build. Each delegate is built on first request, stored for every later instance with that name,
 * and kept on the instance so that Get and Set just invoke it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lorrorio.GMF.Flow
{
    public abstract class PropertyDelegate<TInstance, TValue>
    {
        private static string _errorPrefix = null;
        private static string ErrorPrefix
        {
            get
            {
                if (string.IsNullOrEmpty(_errorPrefix))
                {
                    _errorPrefix = string.Format(
                        "[Lorrorio.Flow.PropertyDelegate<{0}, {1}>]",
                        typeof(TInstance).Name,
                        typeof(TValue).Name);
                }

                return _errorPrefix;
            }
        }

        /// <summary>
        /// Each stays null unless its Create method ran: GetPropertyDelegate fills only the getter
        /// and SetPropertyDelegate only the setter.
        /// </summary>
        private Action<TInstance, TValue> _setDelegate;
        private Func<TInstance, TValue> _getDelegate;

        /// <summary>
        /// Static fields of a generic class exist once per closed type, so PropertyDelegate&lt;A,
        /// int&gt; and PropertyDelegate&lt;B, int&gt; keep separate caches even for the same
        /// property name.
        /// </summary>
        protected static Dictionary<string, Action<TInstance, TValue>> _setMethods
            = new Dictionary<string, Action<TInstance, TValue>>();
        protected static Dictionary<string, Func<TInstance, TValue>> _getMethods
            = new Dictionary<string, Func<TInstance, TValue>>();

        protected PropertyDelegate() { }

        protected void CreateSetDelegate(string propertyName)
        {
            // Earch time we request a new property delegate, we create it if it does not already exist.
            // Then we store the delegate.
            if (!_setMethods.ContainsKey(propertyName))
            {
                // An unknown name makes GetProperty return null, so the next line throws before
                // anything is cached.
                PropertyInfo property = typeof(TInstance).GetProperty(propertyName);
                MethodInfo setMethod = property.GetSetMethod();

                // Builds an open delegate whose first argument is the instance. CreateDelegate
                // throws if the setter's signature does not fit TInstance and TValue.
                _setMethods[propertyName] = Delegate.CreateDelegate(
                    typeof(Action<TInstance, TValue>), setMethod) as Action<TInstance, TValue>;
            }

            // Runs on both a hit and a miss, so every instance asking for the same name shares one
            // delegate.
            _setDelegate = _setMethods[propertyName];
        }

        protected void CreateGetDelegate(string propertyName)
        {
            // Earch time we request a new property delegate, we create it if it does not already exist.
            // Then we store the delegate.
            if (!_getMethods.ContainsKey(propertyName))
            {
                PropertyInfo property = typeof(TInstance).GetProperty(propertyName);
                MethodInfo getMethod = property.GetGetMethod();

                _getMethods[propertyName] = Delegate.CreateDelegate(
                    typeof(Func<TInstance, TValue>), getMethod) as Func<TInstance, TValue>;
            }

            _getDelegate = _getMethods[propertyName];
        }

        protected TValue Get_Value(TInstance instance)
        {
            return _getDelegate(instance);
        }

        protected void Set_Value(TInstance instance, TValue value)
        {
            _setDelegate(instance, value);
        }
    }

    public sealed class GetPropertyDelegate<TInstance, TValue> : PropertyDelegate<TInstance, TValue>
    {
        public GetPropertyDelegate(string propertyName)
        {
            CreateGetDelegate(propertyName);
        }

        public TValue Get(TInstance instance)
        {
            return Get_Value(instance);
        }
    }

    public sealed class SetPropertyDelegate<TInstance, TValue> : PropertyDelegate<TInstance, TValue>
    {
        public SetPropertyDelegate(string propertyName)
        {
            CreateSetDelegate(propertyName);
        }

        public void Set(TInstance instance, TValue value)
        {
            Set_Value(instance, value);
        }
    }

    public sealed class GetSetPropertyDelegate<TInstance, TValue> : PropertyDelegate<TInstance, TValue>
    {
        /// <summary>
        /// The getter is built first, so if building the setter throws, the getter stays cached for
        /// later requests.
        /// </summary>
        public GetSetPropertyDelegate(string propertyName)
        {
            CreateGetDelegate(propertyName);
            CreateSetDelegate(propertyName);
        }

        public TValue Get(TInstance instance)
        {
            return Get_Value(instance);
        }

        public void Set(TInstance instance, TValue value)
        {
            Set_Value(instance, value);
        }
    }
}
