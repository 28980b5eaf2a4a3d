// Stand-in for the Unity engine's EventSystem, ExecuteEvents and UIBehaviour (no Unity code; written for this
// project's callers). A raycast hits the active raycast targets whose screen rect holds the pointer (and lies inside
// any RectMask2D above them), top-most first.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        protected virtual void OnEnable() { }

        protected virtual void Start() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy() { }

        protected virtual void OnValidate() { }

        protected virtual void Reset() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_systems = new List<EventSystem>();

        public static EventSystem current
        {
            // The most recently enabled system is current here; in Unity, current is the first
            // system in its list, the earliest one still enabled.
            get { return s_systems.Count > 0 ? s_systems[s_systems.Count - 1] : null; }
        }

        protected override void OnEnable() { s_systems.Add(this); }

        protected override void OnDisable() { s_systems.Remove(this); }

        /// <summary>
        /// Every active raycast-target graphic under a root can be hit, whether or not its canvas
        /// has a raycaster component; in Unity only raycasters such as GraphicRaycaster report
        /// hits, so a canvas without one gets no clicks.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<(Graphic graphic, int order, int index)> hits = new List<(Graphic, int, int)>();
            int index = 0;
            foreach (GameObject go in EngineHost.GameObjects)
            {
                if (go && go.transform.parent == null && go.activeInHierarchy)
                {
                    Collect(go.transform, 0, eventData.position, hits, ref index);
                }
            }
            hits.Sort((a, b) => a.order != b.order ? b.order.CompareTo(a.order) : b.index.CompareTo(a.index));
            foreach ((Graphic graphic, int order, int i) in hits)
            {
                raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject, depth = i, sortingOrder = order, screenPosition = eventData.position });
            }
        }

        private static void Collect(Transform t, int order, Vector2 position, List<(Graphic, int, int)> hits, ref int index)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.enabled && !group.blocksRaycasts)
            {
                return;
            }
            RectMask2D mask = t.GetComponent<RectMask2D>();
            if (mask != null && mask.enabled && !Contains((RectTransform)t, position))
            {
                return;
            }
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && canvas.enabled && (canvas.isRootCanvas || canvas.overrideSorting))
            {
                order = canvas.sortingOrder;
            }
            foreach (Graphic g in t.GetComponents<Graphic>())
            {
                if (g.enabled && g.raycastTarget && g.rectTransform != null && Contains(g.rectTransform, position))
                {
                    hits.Add((g, order, index));
                }
            }
            index++;
            for (int i = 0; i < t.childCount; ++i)
            {
                Collect(t.GetChild(i), order, position, hits, ref index);
            }
        }

        private static bool Contains(RectTransform rt, Vector2 position)
        {
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            Rect r = Rect.MinMaxRect(Mathf.Min(corners[0].x, corners[2].x), Mathf.Min(corners[0].y, corners[2].y),
                Mathf.Max(corners[0].x, corners[2].x), Mathf.Max(corners[0].y, corners[2].y));
            return r.Contains(position);
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, e) => h.OnPointerEnter((PointerEventData)e);
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, e) => h.OnPointerExit((PointerEventData)e);
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, e) => h.OnDrag((PointerEventData)e);
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, e) => h.OnEndDrag((PointerEventData)e);

        /// <summary>Sends the event to every handler on the target that is active and enabled when it arrives; true if one
        /// took it.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            foreach (T handler in Array.FindAll(target.GetComponents<T>(), h => !(h is Behaviour b) || b.isActiveAndEnabled))
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                handled = true;
            }
            return handled;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, eventData, callbackFunction))
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
