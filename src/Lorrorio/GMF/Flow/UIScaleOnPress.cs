/*
 * Scales a UI element while it is pressed and eases it back on release. The first pointer down
 * builds one sequence that tweens localScale to its current x and y multiplied by the percentage,
 * leaving z alone. The sequence is kept, so later presses play it forward, while a release or
 * leaving while held rewinds it smoothly. IsIn and PressedDown carry pointer state between the
 * handlers.
 */
using DG.Tweening;
using Lorrorio.GMF.Flow.Internal;
using Lorrorio.GMF.Flow.TweenExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorrorio.GMF.Flow
{
    public class UIScaleOnPress : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Size percentage on pressed down.
        /// </summary>
        [SerializeField]
        private Vector2 _percentage = Vector2.one;
        public Vector2 Percentage { get { return _percentage; } set { _percentage = value; } }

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
            // Inspector edits restore the unpressed scale and drop the sequence, so the next press
            // rebuilds it with the new settings.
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

            // Re-entering while still held resumes the scale-down.
            if (PressedDown)
            {
                StartPress();
            }
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            IsIn = false;

            // Leaving while held rewinds; a release outside then does nothing because IsIn is
            // false.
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

                // The target is taken from the scale at first build. For example, (1, 1, 1) with
                // percentage (0.95, 0.95) gives (0.95, 0.95, 1).
                Vector3 v = rt.localScale;

                v.x *= _percentage.x;
                v.y *= _percentage.y;

                _pressedTween = DOTween.Sequence();
                _pressedTween.Insert(
                    0,
                    rt.DOScale(v, _time)
                );

                _pressedTween.SetEase(_ease);
                _pressedTween.SetTimeScale(_timeScale);

                _pressedTween.SetRecyclable();

                // Auto-kill is off so the sequence survives completion and can be replayed;
                // OnDestroy kills it.
                _pressedTween.SetAutoKill(false);
            }
            else
            {
                // PlayForward resumes from the current position, so pressing during a rewind
                // reverses it at that point.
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
