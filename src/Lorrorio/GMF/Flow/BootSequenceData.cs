/*
 * Asset holding two arrays: scene resources and global event dispatcher resources, both null until
 * set in the inspector or through the setters. It can be created from the Flow asset menu.
 */
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Flow/BootSequenceData", order = 1000)]
    public sealed class BootSequenceData : ScriptableObject
    {
        [SerializeField]
        private SceneResource[] _scenes = null;

        [SerializeField]
        private DispatcherResource[] _globalEventDispatchers = null;

        public SceneResource[] SceneResources { get { return _scenes; } set { _scenes = value; } }

        public DispatcherResource[] GlobalEventDispatchers { get { return _globalEventDispatchers; } set { _globalEventDispatchers = value; } }
    }
}
