// Stand-in for the Unity engine's Android bridge (no Unity code; written for this project's callers). There is
// no Java here: a static call is logged and answers the type's default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        private readonly string m_className;

        public AndroidJavaClass(string className) { m_className = className; }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Debug.Log("[AndroidJavaClass] no Java VM: " + m_className + "." + methodName + " answers " + default(T));
            return default(T);
        }

        public void Dispose() { }
    }
}
