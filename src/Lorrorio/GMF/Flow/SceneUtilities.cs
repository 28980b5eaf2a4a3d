/*
 * Builds UI GameObjects on a named layer; AddFlowCanvas creates a stretched Canvas with a scaler
 * and raycaster under an optional parent. A canvas nested in another keeps its component defaults.
 * Otherwise the FlowEngine configuration sets the render mode and scaler values, falling back to
 * an overlay canvas at constant pixel size when there is no configuration. Non-overlay render
 * modes also get a dedicated UI camera placed beside the canvas.
 */
using Lorrorio.GMF.Flow.RectTransformExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Lorrorio.GMF.Flow
{
    public class SceneUtilities
    {
        public static GameObject CreateObject(string name, string layerName, params System.Type[] components)
        {
            var go = new GameObject(name, components);
            // LayerMask.NameToLayer returns -1 for a layer name that does not exist.
            go.layer = LayerMask.NameToLayer(layerName);
            return go;
        }

        public static GameObject AddFlowCanvas(Transform parent = null)
        {
            var go = CreateObject("Canvas", "UI",
                typeof(RectTransform),
                typeof(Canvas),
                typeof(CanvasScaler),
                typeof(GraphicRaycaster));

            var goRt = go.GetComponent<RectTransform>();
            // A null parent leaves the canvas at the scene root.
            goRt.SetParent(parent);
            goRt.FillParent();

            // If we have a parent canvas, prevent any sorting and camera stuff
            if (parent && parent.GetComponentsInParent<Canvas>(true).Length > 0)
            {
                return go;
            }

            var canvas = go.GetComponent<Canvas>();
            var scaler = go.GetComponent<CanvasScaler>();

            var config = FlowEngine.GetConfiguration();
            if (config == null)
            {
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                scaler.uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
                return go;
            }

            canvas.renderMode = config.CanvasRenderMode;
            if (config.CanvasRenderMode == RenderMode.ScreenSpaceOverlay)
            {
                // Overlay canvases are pinned to sorting order 0; other modes render through the
                // camera created below.
                canvas.sortingOrder = 0;
            }
            else
            {
                AddCameraForCanvas(canvas);
            }

            scaler.uiScaleMode = config.CanvasScaleMode;
            scaler.physicalUnit = config.PhysicalUnit;
            scaler.fallbackScreenDPI = config.FallbackScreenDPI;
            scaler.defaultSpriteDPI = config.DefaultSpriteDPI;
            scaler.scaleFactor = config.ScaleFactor;
            scaler.referenceResolution = config.ReferenceResolution;
            scaler.screenMatchMode = config.CanvasScreenMatchMode;
            scaler.matchWidthOrHeight = config.CanvasMatchWidthOrHeight;
            scaler.referencePixelsPerUnit = config.ReferencePixelsPerUnit;

            return go;
        }

        private static void AddCameraForCanvas(Canvas canvas)
        {
            var go = CreateObject("Canvas Camera", "UI",
                typeof(Camera));
            // The camera becomes a sibling of the canvas, or a root object when the canvas has no
            // parent.
            go.transform.SetParent(canvas.transform.parent);
            var cam = go.GetComponent<Camera>();

            canvas.worldCamera = cam;
            SetRenderMode(canvas.renderMode, cam);
        }

        private static void SetRenderMode(RenderMode mode, Camera camera)
        {
            if (mode == RenderMode.ScreenSpaceOverlay)
            {
                return;
            }

            // Depth-only clearing and a UI-only culling mask let this camera draw just the UI over
            // what earlier cameras rendered. ScreenSpaceCamera gets an orthographic projection,
            // while WorldSpace keeps a perspective one.
            camera.clearFlags = CameraClearFlags.Depth;
            camera.cullingMask = 1 << LayerMask.NameToLayer("UI");
            camera.orthographic = mode == RenderMode.ScreenSpaceCamera;
            camera.depth = 0;
        }
    }
}
