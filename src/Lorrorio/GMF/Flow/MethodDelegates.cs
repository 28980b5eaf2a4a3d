using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Builds an open-instance delegate for the public method named methodName on TInstance, so
    /// each Call passes the target instance first.
    /// </summary>
    public sealed class FuncMethodDelegate<TInstance, TReturn>
    {
        private Func<TInstance, TReturn> _funcMethod;

        /// <summary>
        /// Static, so it is shared by every instance with the same type arguments. It is keyed by
        /// method name only, and entries are never removed.
        /// </summary>
        private static Dictionary<string, Func<TInstance, TReturn>> _funcMethods
            = new Dictionary<string, Func<TInstance, TReturn>>();

        public FuncMethodDelegate(string methodName)
        {
            // Earch time we request a new method delegate, we create it if it does not already exist.
            // Then we store the delegate.
            if (!_funcMethods.ContainsKey(methodName))
            {
                // GetMethod throws when the name is overloaded. It returns null when no public
                // method matches, and CreateDelegate then throws.
                MethodInfo getMethod = typeof(TInstance).GetMethod(methodName);
                // A method whose parameters or return type do not fit the Func makes
                // CreateDelegate throw here, not at Call. Nothing is cached on failure.
                _funcMethods[methodName] = Delegate.CreateDelegate(
                    typeof(Func<TInstance, TReturn>), getMethod) as Func<TInstance, TReturn>;
            }

            // A name already in the cache skips reflection and always yields the same delegate.
            _funcMethod = _funcMethods[methodName];
        }

        public TReturn Call(TInstance instance)
        {
            return _funcMethod(instance);
        }
    }

    /// <summary>
    /// Same caching as the parameterless form; TParam1 must match the method's single parameter.
    /// </summary>
    public sealed class FuncMethodDelegate<TInstance, TParam1, TReturn>
    {
        private Func<TInstance, TParam1, TReturn> _funcMethod;

        private static Dictionary<string, Func<TInstance, TParam1, TReturn>> _funcMethods
            = new Dictionary<string, Func<TInstance, TParam1, TReturn>>();

        public FuncMethodDelegate(string methodName)
        {
            // Earch time we request a new method delegate, we create it if it does not already exist.
            // Then we store the delegate.
            if (!_funcMethods.ContainsKey(methodName))
            {
                // Same failure rules as the parameterless form: overloads throw here, and a
                // missing method makes CreateDelegate throw.
                MethodInfo getMethod = typeof(TInstance).GetMethod(methodName);
                _funcMethods[methodName] = Delegate.CreateDelegate(
                    typeof(Func<TInstance, TParam1, TReturn>), getMethod) as Func<TInstance, TParam1, TReturn>;
            }

            _funcMethod = _funcMethods[methodName];
        }

        public TReturn Call(TInstance instance, TParam1 param)
        {
            return _funcMethod(instance, param);
        }
    }

    /// <summary>
    /// Two-parameter form. The arguments bind in the method's declared order.
    /// </summary>
    public sealed class FuncMethodDelegate<TInstance, TParam1, TParam2, TReturn>
    {
        private Func<TInstance, TParam1, TParam2, TReturn> _funcMethod;

        private static Dictionary<string, Func<TInstance, TParam1, TParam2, TReturn>> _funcMethods
            = new Dictionary<string, Func<TInstance, TParam1, TParam2, TReturn>>();

        public FuncMethodDelegate(string methodName)
        {
            // Earch time we request a new method delegate, we create it if it does not already exist.
            // Then we store the delegate.
            if (!_funcMethods.ContainsKey(methodName))
            {
                MethodInfo getMethod = typeof(TInstance).GetMethod(methodName);
                _funcMethods[methodName] = Delegate.CreateDelegate(
                    typeof(Func<TInstance, TParam1, TParam2, TReturn>), getMethod) as Func<TInstance, TParam1, TParam2, TReturn>;
            }

            _funcMethod = _funcMethods[methodName];
        }

        public TReturn Call(TInstance instance, TParam1 param1, TParam2 param2)
        {
            return _funcMethod(instance, param1, param2);
        }
    }

    /// <summary>
    /// Three-parameter form of the same static, name-keyed cache.
    /// </summary>
    public sealed class FuncMethodDelegate<TInstance, TParam1, TParam2, TParam3, TReturn>
    {
        private Func<TInstance, TParam1, TParam2, TParam3, TReturn> _funcMethod;

        private static Dictionary<string, Func<TInstance, TParam1, TParam2, TParam3, TReturn>> _funcMethods
            = new Dictionary<string, Func<TInstance, TParam1, TParam2, TParam3, TReturn>>();

        public FuncMethodDelegate(string methodName)
        {
            // Earch time we request a new method delegate, we create it if it does not already exist.
            // Then we store the delegate.
            if (!_funcMethods.ContainsKey(methodName))
            {
                MethodInfo getMethod = typeof(TInstance).GetMethod(methodName);
                _funcMethods[methodName] = Delegate.CreateDelegate(
                    typeof(Func<TInstance, TParam1, TParam2, TParam3, TReturn>), getMethod) as Func<TInstance, TParam1, TParam2, TParam3, TReturn>;
            }

            _funcMethod = _funcMethods[methodName];
        }

        public TReturn Call(TInstance instance, TParam1 param1, TParam2 param2, TParam3 param3)
        {
            return _funcMethod(instance, param1, param2, param3);
        }
    }

    /// <summary>
    /// Void counterpart of FuncMethodDelegate. The method must return void for
    /// Action&lt;TInstance&gt; to bind.
    /// </summary>
    public sealed class ActionMethodDelegate<TInstance>
    {
        private Action<TInstance> _actionMethod;

        /// <summary>
        /// Static per type argument and keyed only by method name, like the Func forms.
        /// </summary>
        private static Dictionary<string, Action<TInstance>> actionMethods
            = new Dictionary<string, Action<TInstance>>();

        public ActionMethodDelegate(string methodName)
        {
            // Earch time we request a new method delegate, we create it if it does not already exist.
            // Then we store the delegate.
            if (!actionMethods.ContainsKey(methodName))
            {
                // An overloaded name throws here, and a missing method makes CreateDelegate throw;
                // nothing is cached then.
                MethodInfo getMethod = typeof(TInstance).GetMethod(methodName);
                actionMethods[methodName] = Delegate.CreateDelegate(
                    typeof(Action<TInstance>), getMethod) as Action<TInstance>;
            }

            _actionMethod = actionMethods[methodName];
        }

        public void Call(TInstance instance)
        {
            _actionMethod(instance);
        }
    }

    /// <summary>
    /// One-parameter void form; TParam1 must match the method's parameter exactly.
    /// </summary>
    public sealed class ActionMethodDelegate<TInstance, TParam1>
    {
        private Action<TInstance, TParam1> _actionMethod;

        private static Dictionary<string, Action<TInstance, TParam1>> _actionMethods
            = new Dictionary<string, Action<TInstance, TParam1>>();

        public ActionMethodDelegate(string methodName)
        {
            // Earch time we request a new method delegate, we create it if it does not already exist.
            // Then we store the delegate.
            if (!_actionMethods.ContainsKey(methodName))
            {
                MethodInfo getMethod = typeof(TInstance).GetMethod(methodName);
                _actionMethods[methodName] = Delegate.CreateDelegate(
                    typeof(Action<TInstance, TParam1>), getMethod) as Action<TInstance, TParam1>;
            }

            _actionMethod = _actionMethods[methodName];
        }

        public void Call(TInstance instance, TParam1 param)
        {
            _actionMethod(instance, param);
        }
    }

    /// <summary>
    /// Two-parameter void form, with the same caching and failure rules.
    /// </summary>
    public sealed class ActionMethodDelegate<TInstance, TParam1, TParam2>
    {
        private Action<TInstance, TParam1, TParam2> _actionMethod;

        private static Dictionary<string, Action<TInstance, TParam1, TParam2>> _actionMethods
            = new Dictionary<string, Action<TInstance, TParam1, TParam2>>();

        public ActionMethodDelegate(string methodName)
        {
            // Earch time we request a new method delegate, we create it if it does not already exist.
            // Then we store the delegate.
            if (!_actionMethods.ContainsKey(methodName))
            {
                MethodInfo getMethod = typeof(TInstance).GetMethod(methodName);
                _actionMethods[methodName] = Delegate.CreateDelegate(
                    typeof(Action<TInstance, TParam1, TParam2>), getMethod) as Action<TInstance, TParam1, TParam2>;
            }

            _actionMethod = _actionMethods[methodName];
        }

        public void Call(TInstance instance, TParam1 param1, TParam2 param2)
        {
            _actionMethod(instance, param1, param2);
        }
    }

    /// <summary>
    /// Three-parameter void form, with the same caching and failure rules.
    /// </summary>
    public sealed class ActionMethodDelegate<TInstance, TParam1, TParam2, TParam3>
    {
        private Action<TInstance, TParam1, TParam2, TParam3> _actionMethod;

        private static Dictionary<string, Action<TInstance, TParam1, TParam2, TParam3>> _actionMethods
            = new Dictionary<string, Action<TInstance, TParam1, TParam2, TParam3>>();

        public ActionMethodDelegate(string methodName)
        {
            // Earch time we request a new method delegate, we create it if it does not already exist.
            // Then we store the delegate.
            if (!_actionMethods.ContainsKey(methodName))
            {
                MethodInfo getMethod = typeof(TInstance).GetMethod(methodName);
                _actionMethods[methodName] = Delegate.CreateDelegate(
                    typeof(Action<TInstance, TParam1, TParam2, TParam3>), getMethod) as Action<TInstance, TParam1, TParam2, TParam3>;
            }

            _actionMethod = _actionMethods[methodName];
        }

        public void Call(TInstance instance, TParam1 param1, TParam2 param2, TParam3 param3)
        {
            _actionMethod(instance, param1, param2, param3);
        }
    }
}
