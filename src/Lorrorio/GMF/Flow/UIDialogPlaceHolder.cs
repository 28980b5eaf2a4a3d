/*
 * Scene component holding a dialog prefab and inspector-edited UIDialogData; it asks UIManager to
 * show the dialog now or queue it.
 */
namespace Lorrorio.GMF.Flow
{
	#region

	using UnityEngine;

	#endregion

	public class UIDialogPlaceHolder : MonoBehaviour
	{
		[SerializeField] private UIDialog _dialogPrefab;

		/// <summary>
		/// When this is off, null goes to UIManager instead of the stored data, which stays
		/// untouched.
		/// </summary>
		[SerializeField] private bool _useData = true;
		[SerializeField] private UIDialogData _data = new UIDialogData();

		public UIDialog Prefab
		{
			get { return _dialogPrefab; }
			set { _dialogPrefab = value; }
		}

		public UIDialogData Data
		{
			get { return _data; }
			set { _data = value; }
		}

		public void Show()
		{
			if (_useData)
			{
				UIManager.ShowDialog(_dialogPrefab, _data);
			}
			else
			{
				UIManager.ShowDialog(_dialogPrefab, null);
			}
		}

		public void Queue()
		{
			if (_useData)
			{
				UIManager.QueueDialog(_dialogPrefab, _data);
			}
			else
			{
				UIManager.QueueDialog(_dialogPrefab, null);
			}
		}
	}
}
