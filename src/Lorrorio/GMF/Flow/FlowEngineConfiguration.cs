/*
 * Asset of serialized settings read by other code: feature switches, a build boot sequence and an
 * editor override, two UI state reference arrays, CanvasScaler values and two dialog camera
 * positions. The switches, boot data and state arrays have only getters, so code can't change them
 * through this class. The canvas, scaler and camera values have setters, so code can change them
 * at runtime. The constant holds an asset path under Assets/Resources.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lorrorio.GMF.Flow
{
    [System.Serializable]
    public sealed class FlowEngineConfiguration : ScriptableObject
    {
        public const string kAutoCreateLocation = "Assets/Resources/FlowConfiguration_DoNotDelete.asset";

        [SerializeField]
        private bool _enabled = false;

        [SerializeField]
        private bool _allowOverrideInEditor = false;

        [SerializeField]
        private BootSequenceData _bootDataBuild = null;

        /// <summary>
        /// Stored beside the build data; nothing here picks between the two, so the caller that
        /// reads AllowOverrideInEditor decides which one applies.
        /// </summary>
        [SerializeField]
        private BootSequenceData _BootDataEditorOverride = null;

        [SerializeField]
        private bool _uiEnabled = false;

        [SerializeField]
        private UIStateReference[] _reservedStates = null;   

        [SerializeField]
        private UIStateReference[] _stateRefs = null;

        [SerializeField]
        private bool _screenManagerEnabled = false;

        /// <summary>
        /// Defaults to ScreenSpaceCamera, so a canvas built from this renders through a camera
        /// rather than as an overlay.
        /// </summary>
        [SerializeField]
        private RenderMode _canvasRenderMode = RenderMode.ScreenSpaceCamera;

        [SerializeField]
        private CanvasScaler.ScaleMode _canvasScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;

        [SerializeField]
        private float _scaleFactor = 1.0f;

        /// <summary>
        /// The default is 768 by 1280, a portrait size that ScaleWithScreenSize scales the layout
        /// against.
        /// </summary>
        [SerializeField]
        private Vector2 _referenceResolution = new Vector2(768, 1280);

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value, MatchWidthOrHeight.
        /// </summary>
        [SerializeField]
        private CanvasScaler.ScreenMatchMode _canvasScreenMatchMode;

        /// <summary>
        /// Range limits only the inspector slider, and the setter below does not clamp. Under
        /// MatchWidthOrHeight, 0 matches width and 1, the default, matches height.
        /// </summary>
        [SerializeField, Range(0, 1)]
        private float _canvasMatchWidthOrHeight = 1f;

        [SerializeField]
        private CanvasScaler.Unit _physicalUnit = CanvasScaler.Unit.Points;

        /// <summary>
        /// Used under ConstantPhysicalSize when the screen DPI is unknown. Both DPI defaults are
        /// 96.
        /// </summary>
        [SerializeField]
        private float _fallbackScreenDPI = 96f;

        [SerializeField]
        private float _defaultSpriteDPI = 96f;

        /// <summary>
        /// 100 pixels of a sprite map to one world unit unless a sprite sets its own value.
        /// </summary>
        [SerializeField]
        private float _referencePixelsPerUnit = 100f;

        [SerializeField]
        private float _dynamicPixelsPerUnit = 1f;

        [SerializeField]
        private Vector3 _dialogCameraPosition = Vector3.zero;

        [SerializeField]
        private Vector3 _queuedDialogCameraPosition = Vector3.zero;

        /// <summary>
        /// Getter-only from here to ScreenManagerEnabled, so these values come only from the
        /// serialized asset.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
        }

        public bool AllowOverrideInEditor
        {
            get { return _allowOverrideInEditor; }
        }

        public BootSequenceData BootDataBuild
        {
            get { return _bootDataBuild; }
        }

        public BootSequenceData BootDataEditorOverride
        {
            get { return _BootDataEditorOverride; }
        }

        public bool UIManagerEnabled
        {
            get { return _uiEnabled; }
        }

        /// <summary>
        /// Hands out the array itself, not a copy, so writing to its elements changes the asset's
        /// data. It is null when the array is unassigned.
        /// </summary>
        public UIStateReference[] ReservedStates
        {
            get { return _reservedStates; }
        }

        public UIStateReference[] StateReferences
        {
            get { return _stateRefs; }
        }

        public bool ScreenManagerEnabled
        {
            get { return _screenManagerEnabled; }
        }

        /// <summary>
        /// Every property from here down has a setter that writes the serialized field directly
        /// with no validation.
        /// </summary>
        public RenderMode CanvasRenderMode
        {
            get { return _canvasRenderMode; }
            set { _canvasRenderMode = value; }
        }

        public CanvasScaler.ScaleMode CanvasScaleMode
        {
            get { return _canvasScaleMode; }
            set { _canvasScaleMode = value; }
        }

        public float ScaleFactor
        {
            get { return _scaleFactor; }
            set { _scaleFactor = value; }
        }

        public Vector2 ReferenceResolution
        {
            get { return _referenceResolution; }
            set { _referenceResolution = value; }
        }

        public CanvasScaler.ScreenMatchMode CanvasScreenMatchMode
        {
            get { return _canvasScreenMatchMode; }
            set { _canvasScreenMatchMode = value; }
        }

        public float CanvasMatchWidthOrHeight
        {
            get { return _canvasMatchWidthOrHeight; }
            set { _canvasMatchWidthOrHeight = value; }
        }

        public CanvasScaler.Unit PhysicalUnit
        {
            get { return _physicalUnit; }
            set { _physicalUnit = value; }
        }

        public float FallbackScreenDPI
        {
            get { return _fallbackScreenDPI; }
            set { _fallbackScreenDPI = value; }
        }

        public float DefaultSpriteDPI
        {
            get { return _defaultSpriteDPI; }
            set { _defaultSpriteDPI = value; }
        }

        public float ReferencePixelsPerUnit
        {
            get { return _referencePixelsPerUnit; }
            set { _referencePixelsPerUnit = value; }
        }

        public float DynamicPixelsPerUnit
        {
            get { return _dynamicPixelsPerUnit; }
            set { _dynamicPixelsPerUnit = value; }
        }

        public Vector3 DialogCameraPosition
        {
            get { return _dialogCameraPosition; }
            set { _dialogCameraPosition = value; }
        }

        public Vector3 QueuedDialogCameraPosition
        {
            get { return _queuedDialogCameraPosition; }
            set { _queuedDialogCameraPosition = value; }
        }
    }
}
