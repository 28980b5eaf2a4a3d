/*
 * Drives one dialog prefab: texts, sprites, textures and buttons are wired in the inspector as
 * named key/reference slots, and a UIDialogData payload fills those slots by key. Assigning Data
 * copies its display settings, moves its show and remove events onto this dialog's events, clears
 * runtime button listeners and pushes each stored value into the slot with the same key. A
 * key-to-reference lookup is rebuilt after each deserialization, or lazily by IsKeyDefined, and
 * the Assign calls search it. A click on the dialog, or on a button flagged to close, hands the
 * dialog back to UIManager for removal.
 */
namespace Lorrorio.GMF.Flow
{
	#region

	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using UnityEngine.Events;

	#endregion

	[RequireComponent(typeof(UIState))]
	public class UIDialog : MonoBehaviour, IPointerClickHandler, ISerializationCallbackReceiver, IReserved
	{
		private const string kErrorPrefix = "[Lorrorio.Flow.UIDialog]";

		// ===================| Events |===================

		#region Members

		[Serializable]
		public sealed class UIDialogEvent : UnityEvent<UIDialog>
		{
		}

		/// <summary>
		/// Raised by FireOnShowDialog with this dialog; UpdateFromData adds the current Data's own
		/// show event as a listener, so both fire together.
		/// </summary>
		[SerializeField] private UIDialogEvent _onShow = new UIDialogEvent();
		[SerializeField] private UIDialogEvent _onRemove = new UIDialogEvent();

		#endregion

		// ===================| Fields |===================

		#region Members

		[Serializable]
		public sealed class UIBehaviourKeyValuePair : KeyValuePair<UIBehaviour>
		{
		}

		/// <summary>
		/// Read through DisplayTime, IsModal, ClickToHide and ClickAnywhereToHide. UpdateFromData
		/// overwrites them from Data, and setting Data to null leaves the last values in place.
		/// </summary>
		[Header("Default Values")]
		[SerializeField]
		private float _displayTimeDefault;

		[SerializeField]
		private bool _isModalDefault;

		[SerializeField]
		private bool _clickToHideDefault;

		[SerializeField]
		private bool _clickAnywhereToHideDefault;

		/// <summary>
		/// The attribute tags each list with the kind of value its slots take.
		/// </summary>
		[Header("Prefab References")]
		[SerializeField]
		[UIDelegateType(UIDelegateType.Text)]
		private List<UIBehaviourKeyValuePair> _texts = new List<UIBehaviourKeyValuePair>();

		[SerializeField]
		[UIDelegateType(UIDelegateType.Sprite)]
		private List<UIBehaviourKeyValuePair> _sprites = new List<UIBehaviourKeyValuePair>();

		[SerializeField]
		[UIDelegateType(UIDelegateType.Texture2D)]
		private List<UIBehaviourKeyValuePair> _textures = new List<UIBehaviourKeyValuePair>();

		[SerializeField]
		[UIDelegateType(UIDelegateType.Button)]
		private List<UIBehaviourKeyValuePair> _buttons = new List<UIBehaviourKeyValuePair>();

		/// <summary>
		/// Current payload; set it through Data so that callbacks and slot values follow it.
		/// </summary>
		protected UIDialogData _data;

		/// <summary>
		/// Lookup over the slots of all four lists. It is not serialized, so it stays null until
		/// OnAfterDeserialize or IsKeyDefined builds it.
		/// </summary>
		private Dictionary<string, UIBehaviour> _keyToReferences;

		#endregion

		//----------------------------------------------------------------------

		#region Properties

		public UIDialogEvent OnShow
		{
			get { return _onShow; }
			set { _onShow = value; }
		}

		public UIDialogEvent OnRemove
		{
			get { return _onRemove; }
			set { _onRemove = value; }
		}

		public float DisplayTime
		{
			get { return _displayTimeDefault; }
			set { _displayTimeDefault = value; }
		}

		public bool IsModal
		{
			get { return _isModalDefault; }
			set { _isModalDefault = value; }
		}

		public bool ClickToHide
		{
			get { return _clickToHideDefault; }
			set { _clickToHideDefault = value; }
		}

		public bool ClickAnywhereToHide
		{
			get { return _clickAnywhereToHideDefault; }
			set { _clickAnywhereToHideDefault = value; }
		}

		public UIDialogData Data
		{
			get { return _data; }
			set
			{
				// Assigning the same instance again does nothing, so it neither re-adds callbacks
				// nor reapplies values.
				if (_data != value)
				{
					// The earlier data's show and remove callbacks leave with it.
					if (_data != null && null != _data.OnShow)
					{
						OnShow.RemoveListener(_data.OnShow.Invoke);
					}

					if (_data != null && null != _data.OnRemove)
					{
						OnRemove.RemoveListener(_data.OnRemove.Invoke);
					}

					_data = value;

					// This runs even for null, which still clears the runtime button listeners.
					UpdateFromData();
				}
			}
		}

		/// <summary>
		/// Set in Awake from the required UIState component.
		/// </summary>
		public UIState State { get; private set; }

		#endregion

		//----------------------------------------------------------------------

		#region Methods: Public

		public bool IsKeyDefined(string key)
		{
			// Builds the lookup on first use if no deserialization has done so yet, so the
			// Register methods also work while the lookup is still missing.
			if (null == _keyToReferences)
			{
				((ISerializationCallbackReceiver)this).OnAfterDeserialize();
			}

			return _keyToReferences.ContainsKey(key);
		}

		/// <summary>
		/// Protected, so subclasses can declare slots in code; the display name goes on the new
		/// pair or on the existing pair of the same list.
		/// </summary>
		protected void RegisterText(string key, string displayName)
		{
			RegisterUI(key, displayName, _texts);
		}

		protected void RegisterSprite(string key, string name)
		{
			RegisterUI(key, name, _sprites);
		}

		protected void RegisterTexture2D(string key, string name)
		{
			RegisterUI(key, name, _textures);
		}

		protected void RegisterButton(string key, string name)
		{
			RegisterUI(key, name, _buttons);
		}

		public void AssignText(string key, string value)
		{
			// Literal backslash-n sequences become real line breaks, so "A\\nB" shows on two
			// lines. A null value throws here, before the lookup is consulted.
			AssignUI(key, value.Replace("\\n", "\n"), UIConnectors.SetValue);
		}

		public void AssignSprite(string key, Sprite value)
		{
			AssignUI(key, value, UIConnectors.SetValue);
		}

		public void AssignTexture2D(string key, Texture2D value)
		{
			AssignUI(key, value, UIConnectors.SetValue);
		}

		public void AssignButtonInfo(string key, ButtonCallbacks value)
		{
			// Reads the lookup directly, so the lookup must already be built. If the slot under
			// the key is not a Button, the cast gives null and AddListeners does nothing.
			if (_keyToReferences.ContainsKey(key))
			{
				Button target = _keyToReferences[key] as Button;
				AddListeners(target, value);
			}
			else
			{
				Debug.LogErrorFormat("{0} Could not assign a button info value to target at key '{1}'. Key was not found", kErrorPrefix, key);
			}
		}

		public void FireOnShowDialog()
		{
			OnShow.Invoke(this);
		}

		public void FireOnRemoveDialog()
		{
			OnRemove.Invoke(this);
		}

		#endregion

		//----------------------------------------------------------------------

		#region Methods: Unity

		protected virtual void Awake()
		{
			State = GetComponent<UIState>();
			// Every dialog points its UIState at the reserved Dialog state held by UIManager and
			// is set to hide immediately on start.
			State.StateReference = UIManager.GetReservedState(UIReservedState.Dialog);

			State.OnStart = UIState.ActionOnStart.HideImmediate;
		}

		#endregion

		//----------------------------------------------------------------------

		#region Methods: Private

		private void AssignUI<T>(string key, T value, Action<UIBehaviour, T> func)
		{
			UIBehaviour target;
			// An unknown key is logged with the value type's name, such as Sprite, rather than
			// thrown.
			if (_keyToReferences.TryGetValue(key, out target))
			{
				func(target, value);
			}
			else
			{
				Debug.LogErrorFormat("{0} Could not assign a {1} value to target at key '{2}'. Key was not found", kErrorPrefix, typeof (T).Name, key);
			}
		}

		private void RegisterUI(string key, string name, List<UIBehaviourKeyValuePair> list)
		{
			if (!IsKeyDefined(key))
			{
				// The pair is added to the lookup as well, so AssignUI and a second registration
				// find it before the lookup is rebuilt.
				list.Add(new UIBehaviourKeyValuePair {Key = key, DisplayName = name, Constant = true});
				_keyToReferences.Add(key, null);
			}
			else
			{
				// The key is already known. Only an entry in this same list is updated; a key held
				// by another list is reported as an error.
				UIBehaviourKeyValuePair pair = list.Find(kg => kg.Key == key);
				if (pair != null)
				{
					pair.DisplayName = name;
					pair.Constant = true;
				}
				else
				{
					Debug.LogErrorFormat("{0} Could not register {1} key as it already exists for another Type.", kErrorPrefix, key);
				}
			}
		}

		private void UpdateFromData()
		{
			// Runtime click listeners from earlier data are dropped first so that callbacks do not
			// pile up over repeated assignments. RemoveAllListeners leaves persistent listeners
			// set in the inspector in place.
			RemoveListeners(_buttons);

			if (Data != null)
			{
				DisplayTime = Data.DisplayTime;
				IsModal = Data.Modal;
				ClickToHide = Data.ClickToSkip;
				ClickAnywhereToHide = Data.ClickAnywhereToSkip;

				if (null != Data.OnShow)
				{
					OnShow.AddListener(Data.OnShow.Invoke);
				}

				if (null != Data.OnRemove)
				{
					OnRemove.AddListener(Data.OnRemove.Invoke);
				}

				// Values are applied in the order buttons, textures, strings, sprites. A key this
				// dialog lacks is logged by the Assign call and skipped.
				IEnumerator<UIDialogData.ButtonInfoKeyValuePair> buttonInfoNode = Data.GetAllButtonInfos();
				while (buttonInfoNode.MoveNext())
				{
					UIDialogData.ButtonInfoKeyValuePair buttonInfo = buttonInfoNode.Current;

					AssignButtonInfo(buttonInfo.Key, buttonInfo.Value);
				}

				IEnumerator<UIDialogData.TextureKeyValuePair> texKeyValueNode = Data.GetAllTextures();
				while (texKeyValueNode.MoveNext())
				{
					UIDialogData.TextureKeyValuePair texKeyValue = texKeyValueNode.Current;

					AssignTexture2D(texKeyValue.Key, texKeyValue.Value);
				}

				IEnumerator<UIDialogData.StringKeyValuePair> stringKeyValueNode = Data.GetAllStrings();
				while (stringKeyValueNode.MoveNext())
				{
					UIDialogData.StringKeyValuePair stringKeyValue = stringKeyValueNode.Current;

					AssignText(stringKeyValue.Key, stringKeyValue.Value);
				}

				IEnumerator<UIDialogData.SpriteKeyValuePair> spriteKeyValueNode = Data.GetAllSprites();
				while (spriteKeyValueNode.MoveNext())
				{
					UIDialogData.SpriteKeyValuePair spriteKeyValue = spriteKeyValueNode.Current;

					AssignSprite(spriteKeyValue.Key, spriteKeyValue.Value);
				}
			}
		}

		private void RemoveListeners(List<UIBehaviourKeyValuePair> buttons)
		{
			for (int i = 0; i < buttons.Count; i++)
			{
				Button button = buttons[i].Value as Button;
				// Unity's bool conversion skips empty slots, destroyed buttons and slots that hold
				// something other than a Button.
				if (button)
				{
					Button.ButtonClickedEvent clickedEvent = button.onClick;
					if (clickedEvent != null)
					{
						clickedEvent.RemoveAllListeners();
					}
				}
			}
		}

		private void AddListeners(Button button, ButtonCallbacks buttonInfo, bool forceClose = false)
		{
			if (button && buttonInfo != null)
			{
				// The lambda reads buttonInfo.OnClick at click time, so it uses whatever event the
				// info holds when the button is pressed.
				button.onClick.AddListener(() => buttonInfo.OnClick.Invoke());
				if (buttonInfo.CloseDialogOnClick || forceClose)
				{
					// Closing is a second listener on the same click, added when the info asks for
					// it or forceClose is set.
					button.onClick.AddListener(() => UIManager.RemoveDialog(this));
				}
			}
		}

		#endregion

		//----------------------------------------------------------------------

		#region Methods: Interface

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			if (ClickToHide)
			{
				UIManager.RemoveDialog(this);
			}

			// The event is consumed whether or not the dialog closes.
			eventData.Use();
		}

		void ISerializationCallbackReceiver.OnBeforeSerialize() { }

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			// A key repeated within or across lists maps to its last slot.
			_keyToReferences = new Dictionary<string, UIBehaviour>();

			// Null lists are skipped. A slot with no reference is stored as null, so its key still
			// counts as defined.
			if (null != _texts)
			{
				for (int i = 0; i < _texts.Count; ++i)
				{
					_keyToReferences[_texts[i].Key] = _texts[i].Value;
				}
			}

			if (null != _sprites)
			{
				for (int i = 0; i < _sprites.Count; ++i)
				{
					_keyToReferences[_sprites[i].Key] = _sprites[i].Value;
				}
			}

			if (null != _textures)
			{
				for (int i = 0; i < _textures.Count; ++i)
				{
					_keyToReferences[_textures[i].Key] = _textures[i].Value;
				}
			}

			if (null != _buttons)
			{
				for (int i = 0; i < _buttons.Count; ++i)
				{
					_keyToReferences[_buttons[i].Key] = _buttons[i].Value;
				}
			}
		}

		#endregion
	}
}
