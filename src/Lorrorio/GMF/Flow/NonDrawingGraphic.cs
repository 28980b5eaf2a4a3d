/*
 * An invisible UI Graphic that still takes part in UI raycasting, so it can catch clicks over an
 * area without rendering anything. Its mesh is always empty, and material or vertex dirty calls
 * are ignored. A click while the component is enabled invokes OnClick and, when ShouldPassThrough
 * is set, resends the same event to the first other object under the pointer.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    public class NonDrawingGraphic : Graphic, IPointerClickHandler
    {
        [Serializable]
        public class OnClickEvent : UnityEvent
        {
        }

        [SerializeField]
        private bool _passthrough;

        [SerializeField]
        private OnClickEvent _onClick = new OnClickEvent();

        public OnClickEvent OnClick
        {
            get { return _onClick; }
            private set { _onClick = value; }
        }

        /// <summary>
        /// Allow pass through of all clicks.
        /// </summary>
        public bool ShouldPassThrough
        {
            get { return _passthrough; }
            set { _passthrough = value; }
        }

        /// <summary>
        /// These sealed no-ops mean neither this class nor a subclass schedules material or mesh
        /// rebuilds.
        /// </summary>
        public sealed override void SetMaterialDirty() { return; }

        public sealed override void SetVerticesDirty() { return; }

        protected sealed override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            return;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A disabled component neither fires OnClick nor forwards the click.
            if (enabled)
            {
                _onClick.Invoke();

                if (ShouldPassThrough)
                {
                    Passthrough(eventData);
                }
            }
        }

        private void Passthrough(PointerEventData eventData)
        {
            List<RaycastResult> raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, raycastResults);
            // Results are walked in the order RaycastAll returns them. The first hit that is not
            // this object receives the click through ExecuteHierarchy, which uses that object or
            // its nearest parent with a click handler. The loop then stops, so only one target is
            // reached.
            for (int i = 0; i < raycastResults.Count; ++i)
            {
                GameObject g = raycastResults[i].gameObject;
                if (g != null && g != gameObject)
                {
                    ExecuteEvents.ExecuteHierarchy(raycastResults[i].gameObject, eventData, ExecuteEvents.pointerClickHandler);
                    break;
                }
            }
        }
    }
}
