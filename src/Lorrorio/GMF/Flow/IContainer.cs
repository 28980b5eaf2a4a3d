using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// A container of items: told when one of its items is clicked, and laid out along Direction.
    /// </summary>
    public interface IContainer
    {
        Vector2 Direction { get; }

        void OnItemClicked(ItemBase item, PointerEventData eventData);
    }
}
