using DG.Tweening;
using Lorrorio.GMF.Flow.GameObjectExtensions;
using Lorrorio.GMF.Flow.Internal;
using Lorrorio.GMF.Flow.TweenExtensions;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// Implements a button that has a cooldown animation.
    /// It can display different types of values as well.
    /// You need to add this script to a UI Button object.
    /// Example: Add an image as a child of the button and instead a Text object as the child of that Image.
    /// </summary>
    public class CooldownButton : MonoBehaviour
    {
        private const string kErrorPrefix = "[Lorrorio.Flow.CooldownButton]";

        /// <summary>
        /// These bounds keep the generated format string within F0 to F3.
        /// </summary>
        private const int kMinDecimals = 0;
        private const int kMaxDecimals = 3;

        /// <summary>
        /// Reference to the main button. If empty, it will use the component that
        /// this script is attached to.
        /// </summary>
        [Header("Scene References")]
        [SerializeField]
        private Button _mainButton;
        public Button MainButton { get { return _mainButton; } set { _mainButton = value; } }

        /// <summary>
        /// Reference to the image that is used for displaying the cooldown animation. 
        /// This can be retrieved at runtime from the children of the button.
        /// Otherwise, it's recommended that you add a Quad (sprite) child to this button that 
        /// has a different/darker sprite. Add the child to this reference to this variable, then
        /// change the Image Type property to FILLED.
        /// </summary>
        [SerializeField]
        private Image _cooldownImage;
        public Image CooldownImage { get { return _cooldownImage; } set { _cooldownImage = value; } }

        /// <summary>
        /// Reference to the Text object that displays the values of the button.
        /// This can be retrieved from the object in Awake. Otherwise, if you don't
        /// want any values displayed, then set the DisplayMode property to None and
        /// you can leave this blank.
        /// </summary>
        [SerializeField]
        private Text _displayText;
        public Text DisplayText { get { return _displayText; } set { _displayText = value; } }

        /// <summary>
        /// Sets the mode in which the fill animation will be played.
        /// </summary>
        [Header("Fill")]
        [SerializeField]
        private CooldownImageFillMode _fillMode;
        public CooldownImageFillMode FillMode { get { return _fillMode; } set { _fillMode = value; } }

        /// <summary>
        /// Type of fill animation.
        /// </summary>
        [SerializeField]
        private Image.FillMethod _fillMethod;
        public Image.FillMethod FillMethod { get { return _fillMethod; } set { _fillMethod = value; if (_cooldownImage != null) { _cooldownImage.fillMethod = _fillMethod; } } }

        /// <summary>
        /// Origin for 180 degrees corresponds to arc sections.
        /// </summary>
        [SerializeField]
        private Image.Origin180 _fillOrigin180;
        public Image.Origin180 FillOrigin180 { get { return _fillOrigin180; } set { _fillOrigin180 = value; if (_cooldownImage != null) { _cooldownImage.fillOrigin = (int)_fillOrigin180; } } }

        /// <summary>
        /// Origin for 360 degrees corresponds to radial animations.
        /// </summary>
        [SerializeField]
        private Image.Origin360 _fillOrigin360;
        public Image.Origin360 FillOrigin360 { get { return _fillOrigin360; } set { _fillOrigin360 = value; if (_cooldownImage != null) { _cooldownImage.fillOrigin = (int)_fillOrigin360; } } }

        /// <summary>
        /// Origin for 90 degrees corresponds to pie animations. You need to use smaller sprites with this option. 
        /// Other sprite sizes will be clipped and not be fully displayed.
        /// </summary>
        [SerializeField]
        private Image.Origin90 _fillOrigin90;
        public Image.Origin90 FillOrigin90 { get { return _fillOrigin90; } set { _fillOrigin90 = value; if (_cooldownImage != null) { _cooldownImage.fillOrigin = (int)_fillOrigin90; } } }

        /// <summary>
        /// Origin for horizontal animation corresponds to from the left or from the right.
        /// </summary>
        [SerializeField]
        private Image.OriginHorizontal _fillOriginHorizontal;
        public Image.OriginHorizontal FillOriginHorizontal { get { return _fillOriginHorizontal; } set { _fillOriginHorizontal = value; if (_cooldownImage != null) { _cooldownImage.fillOrigin = (int)_fillOriginHorizontal; } } }

        /// <summary>
        /// Origin for vertical animation corresponds to from the bottom or from the top.
        /// </summary>
        [SerializeField]
        private Image.OriginVertical _fillOriginVertical;
        public Image.OriginVertical FillOriginVertical { get { return _fillOriginVertical; } set { _fillOriginVertical = value; if (_cooldownImage != null) { _cooldownImage.fillOrigin = (int)_fillOriginVertical; } } }

        /// <summary>
        /// Clockwise or counter-clockwise for radial and pie animations.
        /// </summary>
        [SerializeField]
        private bool _fillClockwise;
        public bool FillClockwise { get { return _fillClockwise; } set { _fillClockwise = value; if (_cooldownImage != null) { _cooldownImage.fillClockwise = _fillClockwise; } } }

        /// <summary>
        /// If set to true then it initiates the cooldown animation when it's clicked.
        /// If set it to false, then it will never go in a cooldown state, unless StartCooldown
        /// is manually called.
        /// </summary>
        [Header("Cooldown")]
        [SerializeField]
        private bool _triggerOnClick = true;
        public bool TriggerOnClick { get { return _triggerOnClick; } set { _triggerOnClick = value; } }

        /// <summary>
        /// The duration of the cooldown to run.
        /// </summary>
        [SerializeField]
        private float _cooldownTime = 1f;
        public float CooldownTime { get { return _cooldownTime; } set { _cooldownTime = value; } }

        /// <summary>
        /// Time scaling options.
        /// </summary>
        [SerializeField]
        private TimeScaleData _timeScale = new TimeScaleData();

        /// <summary>
        /// You can enable this in order to divide the animation into steps.
        /// When this is enabled, you can add your custom behavior to the OnStep event in order to execute method after a step.
        /// This is useful if you need to implement some random animation, to spawn particle effects at a specific interval etc.
        /// </summary>
        [SerializeField]
        private bool _useSteps = false;
        public bool UseSteps { get { return _useSteps; } set { _useSteps = value; } }

        /// <summary>
        /// Number of animation steps. Makes no effect if UseSteps is set to false.
        /// </summary>
        [SerializeField]
        private int _numberOfSteps = 1;
        public int NumberOfSteps { get { return _numberOfSteps; } set { _numberOfSteps = value; } }

        /// <summary>
        /// Determines what type of value will be displayed.
        /// </summary>
        [SerializeField]
        private CooldownValueDisplayMode _displayMode = CooldownValueDisplayMode.RemainingTime;
        public CooldownValueDisplayMode DisplayMode { get { return _displayMode; } set { _displayMode = value; } }

        /// <summary>
        /// Start value.
        /// </summary>
        [SerializeField]
        private float _startValue = 1f;
        public float StartValue { get { return _startValue; } set { _startValue = value; } }

        /// <summary>
        /// End value. Makes no effect if DisplayMode is not set to CustomValues.
        /// </summary>
        [SerializeField]
        private float _endValue = 0f;
        public float EndValue { get { return _endValue; } set { _endValue = value; } }

        /// <summary>
        /// The number of decimals the displayed value will have.
        /// </summary>
        [SerializeField]
        [Range(kMinDecimals, kMaxDecimals)]
        private int _decimalPlaces = 2;
        /// <summary>
        /// The setter clamps the value; Awake routes the serialized value through it as well.
        /// </summary>
        public int DecimalPlaces { get { return _decimalPlaces; } set { _decimalPlaces = Mathf.Clamp(value, kMinDecimals, kMaxDecimals); } }

        [Serializable]
        public class CooldownEvent : UnityEvent { }

        /// <summary>
        /// Event triggered when a cooldown is started.
        /// </summary>
        [SerializeField]
        private CooldownEvent _onStart;
        public CooldownEvent OnStart { get { return _onStart; } set { _onStart = value; } }

        /// <summary>
        /// Event triggered when a step has been completed. Makes no effect if UseSteps is set to false.
        /// </summary>
        [SerializeField]
        private CooldownEvent _onStep;
        public CooldownEvent OnStep { get { return _onStep; } set { _onStep = value; } }

        /// <summary>
        /// Event triggered when the cooldown is completed.
        /// </summary>
        [SerializeField]
        private CooldownEvent _onComplete;
        public CooldownEvent OnComplete { get { return _onComplete; } set { _onComplete = value; } }

        /// <summary>
        /// Returns the exact remaining time of this animation in seconds. Returns 0 if no cooldown is running.
        /// You can also set this property in order to update the duration while the cooldown is running.
        /// </summary>
        public float RemainingTime {
            get
            {
                if (!_cooldownStarted) return 0f;
                // The elapsed time is measured against _cachedTime, which is the duration captured
                // at start. Changing CooldownTime during a run does not affect it.
                return _cachedTime - _cooldownSequence.Elapsed(true);
            }
            set
            {
                if (!_cooldownStarted) return;
                
                // Example: with a 10 s cooldown, setting 4 gives 0.4 remaining, so the sequence
                // jumps to 60% of its position. A value of 0 when _cachedTime is 0 yields NaN.
                float normalizedPosition = value / _cachedTime;
                UpdateSequence(1f - Mathf.Clamp01(normalizedPosition));
            }
        }

        /// <summary>
        /// Returns the exact remaining time of this animation as a normalized percentage. Returns 0 if no cooldown is running.
        /// You can also set this property in order to update the duration while the cooldown is running.
        /// </summary>
        public float NormalizedRemainingTime
        {
            get
            {
                if (!_cooldownStarted) return 0f;
                return 1f - _cooldownSequence.ElapsedPercentage(true);
            }
            set
            {
                if (!_cooldownStarted) return;
                
                UpdateSequence(1f - Mathf.Clamp01(value));
            }
        }

        /// <summary>
        /// This produces a sample string such as "0.00" for 2 decimals, which is then used as the
        /// format pattern. It is written in the invariant culture, so its '.' is the pattern's
        /// decimal point whatever the current culture.
        /// </summary>
        private string NumberFormat { get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F" + _decimalPlaces + "}", 0f); } }

        private Sequence _cooldownSequence;
        private bool _cooldownStarted;
        private float _cachedTime;
        private float _cachedValue;

        #region Functions

        /// <summary>
        /// Starts a cooldown animation.
        /// Typically not used if the 'TriggerOnClick' property is set to true.
        /// </summary>
        public void StartCooldown()
        {
            StartSequence();
        }

        /// <summary>
        /// Restarts the cooldown with the original duration.
        /// </summary>
        public void RestartCooldown()
        {
            // Moving back to the start position restarts the countdown; only the position changes, so
            // callbacks that have already fired are not replayed.
            UpdateSequence(0f);
        }

        /// <summary>
        /// Cancels a cooldown before waiting for the full duration.
        /// This will run all the callbacks.
        /// </summary>
        public void CancelCooldown()
        {
            // Complete(true) jumps to the end and fires the pending step callbacks and OnComplete,
            // which re-enables the button. A finished sequence may already be recycled, so it is
            // only touched while the cooldown runs.
            if (!_cooldownStarted) return;
            _cooldownSequence.Complete(true);
        }

        /// <summary>
        /// Cancels a cooldown before waiting for the full duration.
        /// This will not run any callbacks.
        /// </summary>
        public void CancelCooldownNoCallbacks()
        {
            if (!_cooldownStarted) return;
            _cooldownSequence.Complete(false);
            // Callbacks are suppressed here, so the reset that OnComplete would normally do is run
            // directly.
            OnCompletedInternal();
        }

        private void OnCompletedInternal()
        {
            _cooldownImage.enabled = false;
            _mainButton.interactable = true;
            _cooldownStarted = false;

            if (_displayText) _displayText.text = string.Empty;

            // This sentinel guarantees that the next value computed differs, so the first update
            // of the next cooldown always writes the text.
            _cachedValue = float.MaxValue;
        }

        /// <summary>
        /// Any other fill mode falls back to a target of 0, which is the same as FromValue.
        /// </summary>
        private float TargetFillAmount()
        {
            switch (_fillMode)
            {
                case CooldownImageFillMode.FromValue: return 0f;
                case CooldownImageFillMode.AlwaysAtOne: return 1f;
            }

            return 0f;
        }

        private float GetCurrentValue()
        {
            switch (_displayMode)
            {
                // This mode returns 1 down to 0, not 0 to 100.
                case CooldownValueDisplayMode.Percentage: return 1f - _cooldownSequence.ElapsedPercentage(true);
                case CooldownValueDisplayMode.RemainingTime: return _cachedTime - _cooldownSequence.Elapsed(true);
                case CooldownValueDisplayMode.CustomValues:
                    {
                        float delta = _endValue - _startValue;
                        // Example: a start of 10 and an end of 0 at 30% elapsed gives 7.
                        return _startValue + _cooldownSequence.ElapsedPercentage(true) * delta;
                    }
                case CooldownValueDisplayMode.ElapsedTime: return _cooldownSequence.Elapsed(true);
            }

            return 0f;
        }

        private string GetDisplayText(float f)
        {
            return f.ToString(NumberFormat);
        }

        private void UpdateSequence(float normalizedPosition)
        {
            // fullPosition is set in seconds of the original duration, so 1 means the end of the
            // sequence and 0 means its start.
            _cooldownSequence.fullPosition = _cachedTime * normalizedPosition;
        }

        private void StartSequence()
        {
            // A second start while one is running is ignored, so clicks during a cooldown cannot
            // stack sequences.
            if (_cooldownStarted) return;

            _cooldownStarted = true;
            _cooldownImage.enabled = true;
            // The fill starts full and tweens linearly to TargetFillAmount over the cooldown time.
            _cooldownImage.fillAmount = 1f;

            _cooldownImage.fillMethod = _fillMethod;

            // Each fill method has its own origin enum; the matching one is cast to the int
            // fillOrigin that Image expects.
            switch (_fillMethod)
            {
                case Image.FillMethod.Horizontal:
                    _cooldownImage.fillOrigin = (int)_fillOriginHorizontal;
                    break;

                case Image.FillMethod.Radial180:
                    _cooldownImage.fillOrigin = (int)_fillOrigin180;
                    break;

                case Image.FillMethod.Radial360:
                    _cooldownImage.fillOrigin = (int)_fillOrigin360;
                    break;

                case Image.FillMethod.Radial90:
                    _cooldownImage.fillOrigin = (int)_fillOrigin90;
                    break;

                case Image.FillMethod.Vertical:
                    _cooldownImage.fillOrigin = (int)_fillOriginVertical;
                    break;
            }

            _cooldownImage.fillClockwise = _fillClockwise;

            // The button stays non-interactable until OnCompletedInternal runs, either from
            // OnComplete or from CancelCooldownNoCallbacks.
            _mainButton.interactable = false;

            // Quad fill amount animation
            _cooldownSequence = DOTween.Sequence()
                .SetRecyclable();

            _cooldownSequence.Insert(0, DOTween.To(
                () => { return _cooldownImage.fillAmount; },
                (float fa) => { _cooldownImage.fillAmount = fa; },
                TargetFillAmount(),
                _cooldownTime
            )
            .SetEase(Ease.Linear)
            ).SetRecyclable();

            // OnCompletedInternal runs before _onComplete, so listeners see the button already
            // re-enabled and can start a new cooldown.
            _cooldownSequence.OnStart(() => _onStart.Invoke()) 
                .OnComplete(() => { OnCompletedInternal(); _onComplete.Invoke(); });

            _cooldownSequence.SetTimeScale(_timeScale);

            // A step count of 0 divides by zero and inserts no callbacks. The step callbacks sit
            // at 0, T/n, and so on up to (n-1)T/n, so one step fires at the start and none at the
            // end. Example: with T = 3 and n = 3, they fire at 0, 1 and 2 seconds.
            if (UseSteps)
            {
                // Callbacks for steps
                float stepTime = _cooldownTime / _numberOfSteps;

                float t = 0f;

                for (int i = 0; i < _numberOfSteps; i++)
                {
                    // The IsComplete check stops steps from firing while Complete is jumping to
                    // the end.
                    _cooldownSequence.InsertCallback(
                            t,
                            () => { if (!_cooldownSequence.IsComplete()) _onStep.Invoke(); }
                        )
                        .SetRecyclable();

                    t += stepTime;
                }
            }

            // Text, unless DisplayMode is None
            _cachedTime = _cooldownTime;
            if (_displayText && _displayMode != CooldownValueDisplayMode.None)
            {
                _cooldownSequence.OnUpdate(() =>
                {
                    if (!_cooldownSequence.IsComplete())
                    {
                        // The value is rounded up at the display precision, so a remaining 0.001 s
                        // shows 0.01 with 2 decimals instead of 0.00. Example: 1.234 becomes 1.24.
                        float fac = (float)Math.Pow(10, _decimalPlaces);
                        float f = (float)Math.Ceiling(GetCurrentValue() * fac) / fac;

                        // The text is only rewritten when the rounded value changes, which avoids
                        // a string allocation every frame.
                        if (_cachedValue != f)
                        {
                            _cachedValue = f;
                            _displayText.text = GetDisplayText(_cachedValue);
                        }
                    }
                });
            }
        }
        #endregion

        #region Unity functions
        private void Awake()
        {
            if (!_mainButton)
            {
                _mainButton = GetComponent<Button>();
            }

            if (!_cooldownImage)
            {
                // Only the direct children are searched, including inactive ones, and the first
                // Image found is taken.
                Image[] images = gameObject.GetComponentsOnlyInFirstChildren<Image>(true);
                if (images.Length > 0)
                {
                    _cooldownImage = images[0];
                }
            }

            // With DisplayMode None no text is wanted, so none is looked for (a label is left alone).
            if (!_displayText && _displayMode != CooldownValueDisplayMode.None)
            {
                // The text sits under the image (see the class summary), so every descendant is
                // searched, including inactive ones, and the first Text found is taken.
                Text[] texts = gameObject.GetComponentsInChildren<Text>(true);
                if (texts.Length > 0)
                {
                    _displayText = texts[0];
                }
            }

            _cooldownStarted = false;

            // Passing the value through the setter clamps any out-of-range serialized value.
            DecimalPlaces = _decimalPlaces;

            // Clear display text
            if (_displayText) _displayText.text = string.Empty;
        }

        private void Start()
        {
            if (_mainButton.onClick == null) _mainButton.onClick = new Button.ButtonClickedEvent();

            // The listener is added once in Start; when TriggerOnClick is false, the button still
            // receives clicks but does not start a cooldown.
            _mainButton.onClick.AddListener(() =>
            {
                if (_triggerOnClick) StartCooldown();
            });

            // The cooldown image is hidden until StartSequence enables it. This assumes a cooldown
            // image was assigned or found in Awake.
            _cooldownImage.enabled = false;
        }
        #endregion
    }
} 
