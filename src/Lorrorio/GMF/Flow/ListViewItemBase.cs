/*
 * Base component for one list row: it reports its RectTransform height as the row height, holds
 * the data index and selected flag the controller assigns, and on a click forwards itself to its
 * controller, runs the subclass hook and marks the event used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Lorrorio.GMF.Flow.RectTransformExtensions;

namespace Lorrorio.GMF.Flow
{
    [DisallowMultipleComponent]
    public abstract class ListViewItemBase : Selectable, IPointerClickHandler
    {
        public Image _rowImage;

        public float ItemHeight { get { return ((RectTransform)transform).GetHeight(); } }

        public int Index { get; set; }

        public IListViewController Controller
        {
            get; set;
        }

        private bool _isSelected;
        public bool Selected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        public new void OnPointerClick(PointerEventData eventData)
        {
            Controller.OnItemClicked(this, eventData);
            OnPointerClickCustom(eventData);
            eventData.Use();
        }

        protected virtual void OnPointerClickCustom(PointerEventData eventData)
        {
        }
    }
}
