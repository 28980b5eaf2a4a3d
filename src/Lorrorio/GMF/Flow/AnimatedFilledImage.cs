/*
 * Animates an Image's fillAmount with a DOTween sequence, from a starting amount to a target
 * amount and, in Revert or Follow mode, back again. StartTween first snapshots the image's fill
 * method, origin, clockwise flag and amount. FinishTween writes that snapshot back when the
 * sequence ends, so the animation leaves the image's fill settings as it found them. InTransition
 * is true while _sequence is non-null, and FinishTween clears it; TriggerFillAnimation ignores
 * calls until then. The tween reads and writes the _image cached in Awake, so a trigger made
 * before Awake has no image to work on.
 */
using Lorrorio.GMF.Flow.Internal;
using Lorrorio.GMF.Flow.TweenExtensions;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace Lorrorio.GMF.Flow {
  [RequireComponent(typeof(Image))]
  public class AnimatedFilledImage : MonoBehaviour {

    /// <summary>
    /// Time, in second, that the filled animation should use for each step.
    /// </summary>
    [SerializeField, Tooltip("Time, in second, that the filled animation should use for each step.")]
    private float _stepTime = 0.5f;
    [SerializeField]
    private bool _autoTriggerOnStart = false;
    [SerializeField]
    private bool _restoreOnCompletion = false;

    [SerializeField]
    private EaseData _ease;

    [SerializeField]
    private float _startingFillAmount = 0;
    [SerializeField]
    private float _targetFillAmount = 1;

    [SerializeField]
    private FilledAnimationMode _animationMode = FilledAnimationMode.Simple;

    [SerializeField]
    private bool _loop = false;
    /// <summary>
    /// Passed straight to SetLoops, where -1 means loop forever; CancelFillAnimation treats -1 as a
    /// special case.
    /// </summary>
    [SerializeField]
    private int _loopIterations = -1;
    [SerializeField]
    private float _delayBetweenIterations = 0.0f;

    private Image _image = null;

    private Sequence _sequence = null;

    #region BackupData
    private Image.FillMethod _backupFillMethod = Image.FillMethod.Horizontal;
    private int _backupFillOrigin = 0;
    private bool _backupClockwise = false;
    private float _backupFillAmount = 0;
    #endregion

    #region Properties
    public bool AutoTriggerOnStart {
      get { return _autoTriggerOnStart; }
      set { _autoTriggerOnStart = value; }
    }

    public bool RestoreOnCompletion {
      get { return _restoreOnCompletion; }
      set { _restoreOnCompletion = value; }
    }

    public float StepTime {
      get { return _stepTime; }
      // The lower bound keeps every step a positive duration, so setting 0 gives 0.001 seconds.
      set { _stepTime = Mathf.Clamp(value, 0.001f, float.MaxValue); }
    }

    public EaseData Ease {
      get { return _ease; }
      set { _ease = value; }
    }

    public float StartingFillAmount {
      get { return _startingFillAmount; }
      set { _startingFillAmount = Mathf.Clamp01(value); }
    }

    public float TargetFillAmount {
      get { return _targetFillAmount; }
      set { _targetFillAmount = Mathf.Clamp01(value); }
    }

    public FilledAnimationMode AnimationMode {
      get { return _animationMode; }
      set { _animationMode = value; }
    }

    public bool Loop {
      get { return _loop; }
      set { _loop = value; }
    }

    public int LoopIterations {
      get { return _loopIterations; }
      set { _loopIterations = Mathf.Clamp(value, -1, int.MaxValue); }
    }

    public float DelayBetweenIterations {
      get { return _delayBetweenIterations; }
      set { _delayBetweenIterations = Mathf.Clamp(value, 0, float.MaxValue); }
    }

    public bool InTransition {
      get { return _sequence != null; }
    }

    /// <summary>
    /// Outside play mode Awake has not cached _image, so the component is looked up on each read.
    /// </summary>
    public Image TargetImage {
      get {
        if (Application.isPlaying)
          return _image;
        return GetComponent<Image>();
      }
    }
    #endregion
    public void TriggerFillAnimation() {
      if (InTransition) return;
      StartTween();
    }

    /// <summary>
    /// Complete(true) jumps to the end and fires callbacks, and for a finite sequence OnComplete
    /// runs FinishTween. For an endless loop (-1) the sequence is also killed and FinishTween is
    /// called directly, so the fill settings are restored and _sequence is cleared.
    /// </summary>
    public void CancelFillAnimation() {
      if (InTransition) {
        _sequence.Complete(true);
        if (_loop && _loopIterations == -1) {
          _sequence.Kill(false);
          FinishTween();
        }
      }
    }

    private void Awake() {
      _image = GetComponent<Image>();
    }

    /// <summary>
    /// Sends inspector edits through the clamping setters, so serialized values keep the same
    /// ranges as values set from code.
    /// </summary>
    private void OnValidate() {
      StepTime = _stepTime;
      StartingFillAmount = _startingFillAmount;
      LoopIterations = _loopIterations;
      DelayBetweenIterations = _delayBetweenIterations;
    }

    private void Start() {
      if (_autoTriggerOnStart) {
        TriggerFillAnimation();
      }
    }

    #region Tweening
    private void BackupImageFillSettings() {
      _backupFillMethod = _image.fillMethod;
      _backupFillOrigin = _image.fillOrigin;
      _backupClockwise = _image.fillClockwise;
      _backupFillAmount = _image.fillAmount;
    }

    private void RestoreImageFillSettings() {
      _image.fillMethod = _backupFillMethod;
      _image.fillOrigin = _backupFillOrigin;
      _image.fillClockwise = _backupClockwise;
      _image.fillAmount = _backupFillAmount;
    }


    /// <summary>
    /// With stepTime 0.5, start 0 and target 1, Simple fills 0→1 over 0.5s. Revert adds a second
    /// tween at 0.5s that goes 1→0 by 1.0s. Follow does the same but first flips the origin or
    /// direction, so the fill drains away from the other side. The starting fill is set before the
    /// sequence is built, so the image shows it right away.
    /// </summary>
    private void StartTween() {
      BackupImageFillSettings();
      SetFill(_startingFillAmount);

      _sequence = DOTween.Sequence().SetRecyclable(true);
      // The restore at time 0 also runs on every loop iteration, resetting an origin that Follow
      // mode flipped; the fill then goes back to the starting amount, which each cycle starts from.
      _sequence.InsertCallback(0, () => { RestoreImageFillSettings(); SetFill(_startingFillAmount); });

      // GetFill is read when the tween starts, so each cycle begins from whatever amount the
      // time-0 callback just set.
      _sequence.Insert(0, DOTween.To(GetFill, SetFill, _targetFillAmount, _stepTime).SetEase(_ease));
      switch (_animationMode) {
        case FilledAnimationMode.Simple:
          break;
        case FilledAnimationMode.Revert:
          _sequence.Insert(_stepTime, DOTween.To(GetFill, SetFill, _startingFillAmount, _stepTime).SetEase(_ease));
          break;
        case FilledAnimationMode.Follow:
          _sequence.InsertCallback(_stepTime, SetupFollowSettings);
          _sequence.Insert(_stepTime, DOTween.To(GetFill, SetFill, _startingFillAmount, _stepTime).SetEase(_ease));
          break;
        default:
          break;
      }
      // The interval is appended to the looped sequence itself, so the delay is added at the end
      // of every cycle, not once.
      if (_loop) {
        _sequence.SetLoops(_loopIterations);
        _sequence.AppendInterval(_delayBetweenIterations);
      }
      _sequence.OnComplete(FinishTween);
    }

    /// <summary>
    /// The restore sets fillAmount back to the amount the image had before the animation, not to
    /// the starting amount. Only Simple mode without RestoreOnCompletion then leaves the fill at
    /// the target. Revert and Follow always end on the backed-up amount.
    /// </summary>
    private void FinishTween() {
      RestoreImageFillSettings();
      if (!_restoreOnCompletion && _animationMode == FilledAnimationMode.Simple) {
        _image.fillAmount = _targetFillAmount;
      }
      _sequence = null;
    }

    private float GetFill() { return _image.fillAmount; }
    private void SetFill(float value) {
      _image.fillAmount = value;
    }

    // Used for the Tween.Follow Playback
    private void SetupFollowSettings() {
      switch (_backupFillMethod) {
        case Image.FillMethod.Horizontal:
          _image.fillOrigin = _backupFillOrigin == 0 ? (int)Image.OriginHorizontal.Right : (int)Image.OriginHorizontal.Left;
          break;
        case Image.FillMethod.Vertical:
          _image.fillOrigin = _backupFillOrigin == 0 ? (int)Image.OriginVertical.Top : (int)Image.OriginVertical.Bottom;
          break;
        case Image.FillMethod.Radial90:
        case Image.FillMethod.Radial180:
        case Image.FillMethod.Radial360:
          _image.fillClockwise = !_image.fillClockwise;
          break;
        default:
          break;
      }
    }
    #endregion
  }
}
