/*
 * Serializable dispatcher settings: an assembly-qualified type name plus a scheduler choice and
 * its wait values, defaulting to per-frame.
 */
using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    [Serializable]
    public sealed class DispatcherResource
    {
        public string _assemblyQualifiedTypeName = null;
        public SchedulerType _scheduler = SchedulerType.Frame;
        public float _secondsToWait;
        public int _framesToWait;
    }
}
