/*
 * Resizes and nudges a UI element while it is pressed, and eases it back on release. The first
 * pointer down builds one sequence that tweens the RectTransform size to a percentage of its
 * current size and moves its anchored position by a relative delta. The sequence is kept, so later
 * presses play it forward, while a release or leaving while held rewinds it smoothly. IsIn and
 * PressedDown carry pointer state between the four handlers.
 */
using DG.Tweening;
using Lorrorio.GMF.Flow.Internal;
using Lorrorio.GMF.Flow.RectTransformExtensions;
using Lorrorio.GMF.Flow.TweenExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorrorio.GMF.Flow
{
    public class UIPressedTween : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Size percentage on pressed down.
        /// </summary>
        [SerializeField]
        private Vector2 _percentage = Vector2.one;
        public Vector2 Percentage { get { return _percentage; } set { _percentage = value; } }

        /// <summary>
        /// Position delta on pressed down.
        /// </summary>
        [SerializeField]
        private Vector2 _delta = Vector2.zero;
        public Vector2 Delta { get { return _delta; } set { _delta = value; } }

        /// <summary>
        /// Duration to reach pressed down size and position.
        /// </summary>
        [SerializeField]
        private float _time = 0.2f;
        public float Time { get { return _time; } set { _time = value; } }

        /// <summary>
        /// Ease settings.
        /// </summary>
        [SerializeField]
        private EaseData _ease = new EaseData();
        public EaseData Ease { get { return _ease; } set { _ease = value; } }

        /// <summary>
        /// Timescale settings.
        /// </summary>
        [SerializeField]
        private TimeScaleData _timeScale;
        public TimeScaleData TimeScale { get { return _timeScale; } set { _timeScale = value; } }
        
        private bool IsIn { get; set; }
        private bool PressedDown { get; set; }

        private Sequence _pressedTween;

        #region Fonctions

        private void OnValidate()
        {
            // Inspector edits restore the unpressed size and position and drop the sequence, so
            // the next press rebuilds it with the new values.
            if (_pressedTween != null)
            {
                _pressedTween.Rewind();
                _pressedTween.Kill();
                _pressedTween = null;
            }
        }

        /// <summary>
        /// The sequence is never auto-killed, so it is killed with its object.
        /// </summary>
        private void OnDestroy()
        {
            if (_pressedTween != null)
            {
                _pressedTween.Kill();
            }
        }
        #endregion

        #region Event handlers
        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            IsIn = true;

            // Re-entering while still held resumes the press animation.
            if (PressedDown)
            {
                StartPress();
            }
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            IsIn = false;

            // Leaving while held eases back; the later release outside then skips its own rewind
            // because IsIn is false.
            if (PressedDown)
            {
                Rewind();
            }
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            PressedDown = true;
            StartPress();
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            PressedDown = false;

            if (IsIn)
            {
                Rewind();
            }
        }

        private void StartPress()
        {
            if (_pressedTween == null)
            {
                RectTransform rt = transform as RectTransform;

                // The target size is fixed when the sequence is first built. For example, a
                // 200x100 rect with percentage (0.9, 0.9) targets 180x90, and later layout changes
                // are not picked up.
                Vector2 size = rt.rect.size;

                size.x *= _percentage.x;
                size.y *= _percentage.y;

                _pressedTween = DOTween.Sequence();
                _pressedTween.Insert(
                    0,
                    DOTween.To(
                        () => { return rt.GetSize(); },
                        (Vector2 v) => rt.SetSize(v),
                        size,
                        _time
                    )
                );

                // SetRelative makes _delta an offset from the anchored position, so (0, -5) moves
                // the element 5 units down.
                _pressedTween.Insert(
                    0,
                    rt.DOAnchorPos(_delta, _time).SetRelative()
                );

                _pressedTween.SetEase(_ease);
                _pressedTween.SetTimeScale(_timeScale);

                _pressedTween.SetRecyclable();

                // Auto-kill is off so the finished sequence stays usable for PlayForward and
                // SmoothRewind; OnDestroy kills it instead.
                _pressedTween.SetAutoKill(false);
            }
            else
            {
                // PlayForward continues from the current position, so a press during a rewind
                // turns it back midway.
                _pressedTween.PlayForward();
            }
        }

        private void Rewind()
        {
            _pressedTween.SmoothRewind();
        }
        #endregion
    }
} 
