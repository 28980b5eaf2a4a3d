// Stand-in for the Unity engine's LayerMask (no Unity code; written for this project's callers): the engine's
// built-in layers by name.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(s_layers, layerName); }
    }
}
