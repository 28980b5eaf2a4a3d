/*
 * Publishes one component per type T through a static Instance. The first proxy to wake takes the
 * T on its own GameObject, and later proxies only log; if that object lacks a T, Instance stays
 * null and a later proxy may try again. Nothing here clears Instance, so the ForwardCall methods
 * rely on Unity's bool check to treat a destroyed component as gone.
 */
using System;
using Lorrorio.GMF.Flow.TransformExtensions;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    public abstract class ProxyComponent<T> : MonoBehaviour
        where T : Component
    {
        protected ProxyComponent() { }

        public static T Instance
        {
            get;
            private set;
        }

        private void Awake()
        {
            if (Instance != null)
            {
                Debug.LogFormat("A proxy component should always refer to the same instance. Current instance pointing to {0}.  New instance from {1}", Instance.transform.FullPathString(), transform.FullPathString());
            }
            else
            {
                Instance = GetComponent <T>();
                if (Instance == null)
                {
                    UnityEngine.Debug.Log("A proxy component must be placed on the same object of that component.");
                }
            }
        }

        /// <summary>
        /// Runs func on the instance and stores its result; with no live instance it returns false
        /// and leaves res unchanged.
        /// </summary>
        public static bool ForwardCall<T1>(Func<T, T1> func, ref T1 res)
        {
            var i = Instance;
            if (i)
            {
                res = func(i);
                return true;
            }
            return false;
        }

        public static bool ForwardCall(Action<T> action)
        {
            var i = Instance;
            if (i)
            {
                action(i);
                return true;
            }
            return false;
        }
    }
}
