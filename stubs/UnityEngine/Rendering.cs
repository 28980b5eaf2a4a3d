// Stand-in for the Unity engine's canvas, camera and renderer components (no Unity code; written for this
// project's callers). Nothing is drawn: each keeps its state.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Camera here keeps only clearFlags, cullingMask, orthographic and depth, without Unity's
    /// projection and screen-conversion members such as fieldOfView or ScreenToWorldPoint.
    /// </summary>
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public float scaleFactor { get; set; } = 1f;

        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }

        public Canvas rootCanvas
        {
            get
            {
                Canvas[] all = GetComponentsInParent<Canvas>(true);
                return all.Length > 0 ? all[all.Length - 1] : this;
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public bool orthographic { get; set; }
        public float depth { get; set; }

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }
    }
}
