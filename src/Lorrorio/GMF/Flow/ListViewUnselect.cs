/*
 * Raises _OnClick on every pointer click that reaches this object and marks the event used; the
 * list controller adds it to its viewport to clear selection.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Lorrorio.GMF.Flow
{
    public class ListViewUnselect : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent _OnClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if(_OnClick != null)
            {
                _OnClick.Invoke();
            }
            eventData.Use();
        }
    }
}
