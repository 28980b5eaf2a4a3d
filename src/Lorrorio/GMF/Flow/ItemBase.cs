using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorrorio.GMF.Flow
{
	/// <summary>
	/// Element for the UIContainer
	/// </summary>
	[RequireComponent (typeof(RectTransform))]
	public abstract class ItemBase : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
	{
		/// <summary>
		/// The associated rect transform
		/// </summary>
		/// <value>The r transform.</value>
		public RectTransform RTransform { get { return transform as RectTransform; } }

		/// <summary>
		/// The associated UIContainer
		/// </summary>
		/// <value>The container.</value>
		public IContainer Container { get; set; }
		
		/// <summary>
		/// The index under the UIContainer
		/// </summary>
		/// <value>The index.</value>
		public int Index { get; set; }
		
		/// <summary>
		/// Is the element selected
		/// </summary>
		/// <value><c>true</c> if element is selected; otherwise, <c>false</c>.</value>
		public bool Selected { get; set; }

		#region Event handlers

		/// <summary>
		/// The container is notified before the item's own OnClick; the event is then marked used
		/// so it does not propagate further.
		/// </summary>
		void IPointerClickHandler.OnPointerClick (PointerEventData eventData)
		{
			Container.OnItemClicked(this, eventData);

			OnClick(eventData);

			eventData.Use();
		}

		void IPointerEnterHandler.OnPointerEnter (PointerEventData eventData)
		{
			OnEnter(eventData);
		}

		void IPointerExitHandler.OnPointerExit (PointerEventData eventData)
		{
			OnExit(eventData);
		}

		/// <summary>
		/// Overridable hooks; the base versions do nothing.
		/// </summary>
		protected virtual void OnClick (PointerEventData eventData) { }

		protected virtual void OnEnter (PointerEventData eventData) { }
		
		protected virtual void OnExit (PointerEventData eventData) { }
		#endregion
	}
} 
