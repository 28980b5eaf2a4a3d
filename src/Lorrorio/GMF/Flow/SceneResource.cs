/*
 * A serializable record with no behavior, describing a scene by reference, path, names, build
 * index and guid, plus move options.
 */
using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    [Serializable]
    public sealed class SceneResource
    {
        public UnityEngine.Object _scene;
        public string _path;
        public string _name;
        public string _buildName;
        public int _buildIndex;
        public string _guid;
        public bool _moveUnderFlowScene;
        public bool _customPath;
        public string _moveToPath;
    }
}
