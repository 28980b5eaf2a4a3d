/*
 * Plays a sequence of root objects, each shown for a fixed time, under a full-screen fade image on
 * its own sorted canvas. Awake hides every root and builds the fader; Start shows the first
 * non-null root and starts a timer coroutine that calls SetNext after each wait and pauses while a
 * fade runs. Moving on fades the overlay to opaque, swaps the active root while covered, then
 * fades it clear; a click does the same early when skipping is allowed. After the last root it
 * loads the next scene, through ScreenManager when one exists, and unloads its own scene,
 * optionally after a final fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using Lorrorio.GMF.Flow.FlowAttributes;
using Lorrorio.GMF.Flow.RectTransformExtensions;

namespace Lorrorio.GMF.Flow
{
    public class SplashScreen : MonoBehaviour, IPointerClickHandler
    {
        [System.Serializable]
        public struct Fade
        {
            public float _time;
            public Ease _ease;
            public Color _color;
        }

        [SerializeField]
        private bool _fadeFirstObjectIn;

        [SerializeField, SortingLayer]
        private int _sortingLayer;
        [SerializeField]
        private int _orderInLayer;

        [SerializeField]
        private SceneField _nextScene;
        [SerializeField]
        private LoadSceneMode _loadMode;

        /// <summary>
        /// Built once in Awake from _time and reused every cycle, so changing _time later has no
        /// effect on the wait.
        /// </summary>
        private WaitForSeconds _waitForSecond;

        [SerializeField]
        GameObject[] _roots = new GameObject[0];
        public GameObject[] Roots
        {
            get { return _roots; }
            set { _roots = value; }
        }

        [SerializeField]
        private float _time = 1.0f;
        [SerializeField]
        private bool _skippable = true;
        [SerializeField]
        private bool _fadeLastObjectOut = true;

        [SerializeField]
        Fade _fadeIn = new Fade { _time = 0.5f, _ease = Ease.Linear };
        [SerializeField]
        Fade _fadeOut = new Fade { _time = 0.5f, _ease = Ease.Linear };

        /// <summary>
        /// False when no root can be shown; Start then goes straight to OnDone.
        /// </summary>
        private bool _isValid = true;

        private RawImage FadeObject { get; set; }
        private GameObject CurrentObject { get; set; }
        private Coroutine Routine { get; set; }
        private bool IsFading { get; set; }
        /// <summary>
        /// -1 before the first root is shown; set to _roots.Length at the end, which stops the
        /// timer loop and makes clicks do nothing.
        /// </summary>
        private int _currentIndex = -1;

        private void Awake()
        {
            // With _currentIndex at -1, GetNextIndex returns _roots.Length only when the array is
            // empty or every entry is null.
            if (_roots == null || GetNextIndex() == _roots.Length)
            {
                Debug.Log("[Lorrorio.Flow.SplashScreen] No GameObjects were set as a root in the SplashScreen. Skipping Splash Screen.");
                _isValid = false;
            }
            else
            {
                _waitForSecond = new WaitForSeconds(_time);
                for (int i = 0; i < _roots.Length; i++)
                {
                    var o = _roots[i];
                    if (o != null)
                    {
                        _roots[i].SetActive(false);
                    }
                }

            }

            // The fader is built even when nothing will be shown, because OnDone may fade it out.
            CreateFadeObject();
        }

        private void Start()
        {
            if (_isValid)
            {
                SetNext();
                Routine = StartCoroutine(ChangeTextureEvery(_time));
                // Moving to the last sibling draws the splash above its siblings.
                transform.SetAsLastSibling();
            }
            else
            {
                StartCoroutine(OnDone());
            }
        }

        /// <summary>
        /// A nested canvas with overrideSorting lets the fader use the configured sorting layer and
        /// order. The image starts fully transparent black, so nothing is covered until a fade
        /// runs.
        /// </summary>
        private void CreateFadeObject()
        {
            GameObject canvasObj = new GameObject("Fader Canvas");
            canvasObj.layer = gameObject.layer;
            RectTransform canvasRectTr = canvasObj.AddComponent<RectTransform>();
            canvasObj.transform.SetParent(transform);
            canvasObj.transform.SetAsLastSibling();

            var canvas = canvasObj.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingLayerID = _sortingLayer;
            canvas.sortingOrder = _orderInLayer;

            canvasRectTr.FillParent();

            GameObject fadeObject = new GameObject("Fader");
            fadeObject.transform.SetParent(canvasObj.transform);
            fadeObject.layer = gameObject.layer;
            RectTransform fadeRectTr = fadeObject.AddComponent<RectTransform>();
            fadeRectTr.FillParent();
            var image = FadeObject = fadeObject.AddComponent<RawImage>();
            image.color = Vector4.zero;
        }

        /// <summary>
        /// Null roots are skipped: with roots [A, null, C] and current index 0 this returns 2, and
        /// from 2 it returns 3, the array length, meaning none are left.
        /// </summary>
        private int GetNextIndex()
        {
            var startIndex = _currentIndex + 1;
            for (int i = startIndex; i < _roots.Length; i++)
            {
                GameObject obj = _roots[i];
                if (obj != null)
                {
                    return i;
                }
            }
            return _roots.Length;
        }

        /// <summary>
        /// While a fade runs the loop yields frame by frame, so each root's wait starts only after
        /// its fade has finished.
        /// </summary>
        private IEnumerator ChangeTextureEvery(float time)
        {
            while (_currentIndex < _roots.Length)
            {
                if (IsFading)
                {
                    yield return null;
                }
                else
                {

                    yield return _waitForSecond;
                    SetNext();
                }
            }
        }

        private void SetNext()
        {
            int nextIndex = GetNextIndex();
            if (nextIndex < _roots.Length)
            {
                // Any root after the first one shown is swapped in while the screen is covered. The
                // first root is shown directly, optionally snapping to covered and then fading in.
                if (_currentIndex >= 0)
                {
                    // The callback clears IsFading and FadeIn sets it again at once, so the timer
                    // stays paused through the whole swap.
                    FadeOut(() =>
                    {
                        IsFading = false;
                        SetAtIndex(nextIndex);
                        FadeIn();
                    });
                }
                else
                {
                    SetAtIndex(nextIndex);

                    if(_fadeFirstObjectIn)
                    {
                        // Snaps the overlay to opaque with zero-length tweens, then fades it clear
                        // to reveal the first root.
                        FadeOutImmediate();
                        FadeIn();
                    }
                }
            }
            else
            {
                // At the end of the sequence the timer is stopped and the index moves past the last
                // root, so neither the timer nor a click calls SetNext again.
                _currentIndex = _roots.Length;
                StopCoroutine(Routine);
                StartCoroutine(OnDone());
            }
        }

        /// <summary>
        /// An out-of-range index only hides the current root and leaves _currentIndex unchanged.
        /// </summary>
        private void SetAtIndex(int index)
        {
            if (CurrentObject != null)
            {
                CurrentObject.SetActive(false);
            }

            if (index < _roots.Length && index >= 0)
            {
                CurrentObject = _roots[index];
                CurrentObject.SetActive(true);
                _currentIndex = index;
            }
        }

        private void FadeOut(TweenCallback OnCompleteCallback = null)
        {
            IsFading = true;
            // The color and alpha tweens run over the same time; only the alpha tween gets the
            // ease and the completion callback.
            FadeObject.DOColor(_fadeOut._color, _fadeOut._time);
            var tw = FadeObject.DOFade(1, _fadeOut._time).SetEase(_fadeOut._ease);
            if(OnCompleteCallback != null)
            {
                tw.OnComplete(OnCompleteCallback);
            }
        }

        private void FadeOutImmediate()
        {
            FadeObject.DOColor(_fadeOut._color, 0);
            FadeObject.DOFade(1, 0).SetEase(_fadeOut._ease);
        }

        private void FadeIn()
        {
            IsFading = true;
            FadeObject.DOColor(_fadeIn._color, _fadeIn._time);
            // Clearing IsFading on completion lets the timer and clicks resume.
            FadeObject.DOFade(0, _fadeIn._time).SetEase(_fadeIn._ease).OnComplete(() => IsFading = false);
        }


        /// <summary>
        /// Clicks are ignored, and not marked used, while a fade runs or skipping is off. The timer
        /// is restarted after SetNext so the newly shown root gets its full time.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!_skippable || IsFading)
            {
                return;
            }

            if (_currentIndex < _roots.Length)
            {
                StopCoroutine(Routine);
                SetNext();
                Routine = StartCoroutine(ChangeTextureEvery(_time));
            }

            eventData.Use();
        }

        private IEnumerator OnDone()
        {
            // With no scene name nothing is loaded and the splash scene is still unloaded.
            if (_nextScene != null && !string.IsNullOrEmpty(_nextScene.Name))
            {
                if (ScreenManager.Exists())
                {
                    ScreenManager.Load(_nextScene, _loadMode, true);
                }
                else
                {
                    // Without a ScreenManager the scene is always loaded additively, whatever
                    // _loadMode says, so this scene stays loaded until UnloadScene.
                    SceneManager.LoadScene(_nextScene, LoadSceneMode.Additive);
                }
            }

            // Waits one frame after starting the load before fading out or unloading.
            yield return null;

            if (_fadeLastObjectOut)
            {
                FadeOut(() => UnloadScene());
            }
            else
            {
                UnloadScene();
            }
        }

        /// <summary>
        /// Unloads the scene this object belongs to, not the scene that was just loaded.
        /// </summary>
        private void UnloadScene()
        {
            if (CurrentObject != null)
            {
                CurrentObject.SetActive(false);
            }

            if (ScreenManager.Exists())
            {
                ScreenManager.Unload(gameObject.scene.name);
            }
            else
            {
                SceneManager.UnloadSceneAsync(gameObject.scene);
            }
        }
    }
}
