/*
 * Receives a click on a list view item along with its pointer event.
 */
using UnityEngine.EventSystems;

namespace Lorrorio.GMF.Flow
{
    public interface IListViewController
    {
        void OnItemClicked(ListViewItemBase item, PointerEventData eventData);
    }
}
