/*
 * A component that hands out dispatcher components found on its own GameObject. The proxy
 * subclass, placed beside it, publishes it as
 * ProxyComponent<GlobalEventDispatcherLocator>.Instance for GlobalEventDispatcherBase to read.
 */
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    [AddComponentMenu("")]
    public class GlobalEventDispatcherLocator : MonoBehaviour
    {
        public IGlobalEventDispatcher Get<T>()
            where T : IGlobalEventDispatcher
        {
            return GetComponent<T>();
        }

        public IGlobalEventDispatcher Get(System.Type t)
        {
            return GetComponent(t) as IGlobalEventDispatcher;
        }
    }

    [AddComponentMenu("")]
    public sealed class GlobalEventDispatcherLocatorProxy : ProxyComponent<GlobalEventDispatcherLocator>
    {
    }
}
