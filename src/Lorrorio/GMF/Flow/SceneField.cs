using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Lorrorio.GMF.Flow
{
    [System.Serializable]
    public class SceneField
    {
        [SerializeField]
        private Object _scene;

        [SerializeField, HideInInspector]
        private string _name;

        public string Name
        {
            get { return _name; }
        }

        public static implicit operator string(SceneField sceneField)
        {
            return sceneField.Name;
        }
    }
}
