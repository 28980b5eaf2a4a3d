/*
 * Holds the content for one dialog: display settings, show and remove events, and four keyed lists
 * of strings, sprites, textures and button callbacks that UIDialog pushes into its slots with the
 * same keys. One dictionary maps each key to its index inside the list that holds it. Each
 * register, set and get checks that this index points to an entry with the same key in the list
 * being used, and throws if it does not. Register methods declare an entry with a display name,
 * Set methods create entries on demand, and Get returns the type's default for unknown keys. The
 * dictionary is rebuilt from the lists after deserialization.
 */
namespace Lorrorio.GMF.Flow
{
	#region

	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Events;

	#endregion

	[Serializable]
	public class UIDialogData : ISerializationCallbackReceiver
	{
		private const string kErrorPrefix = "[Lorrorio.Flow.UIDialogData]";

		// =======================| Events |=======================
		#region Members

		[SerializeField] private UIDialog.UIDialogEvent _onShow;
		/// <summary>
		/// Neither event has an initializer, so they are null on an instance made with new, which
		/// is why UIDialog checks them before adding listeners.
		/// </summary>
		[SerializeField] private UIDialog.UIDialogEvent _onRemove;

		#endregion

		// =======================| Fields |=======================
		#region Members

		[Serializable]
		public class StringKeyValuePair : KeyValuePair<string>
		{
		}

		[Serializable]
		public class SpriteKeyValuePair : KeyValuePair<Sprite>
		{
		}

		[Serializable]
		public class TextureKeyValuePair : KeyValuePair<Texture2D>
		{
		}

		[Serializable]
		public class ButtonInfoKeyValuePair : KeyValuePair<ButtonCallbacks>
		{
		}

		[SerializeField] private float _displayTime;
		[SerializeField] private bool _modal;
		[SerializeField] private bool _clickToSkip;
		[SerializeField] private bool _clickAnywhereToSkip;

		[SerializeField] private List<StringKeyValuePair> _texts = new List<StringKeyValuePair>();
		[SerializeField] private List<SpriteKeyValuePair> _sprites = new List<SpriteKeyValuePair>();
		[SerializeField] private List<TextureKeyValuePair> _textures = new List<TextureKeyValuePair>();
		[SerializeField] private List<ButtonInfoKeyValuePair> _buttons = new List<ButtonInfoKeyValuePair>();
		/// <summary>
		/// Holds an index into one of the four lists, not a shared position: "title" at 0 in _texts
		/// and "icon" at 0 in _sprites both map to 0.
		/// </summary>
		private Dictionary<string, int> _keyToListIndex = new Dictionary<string, int>();

		#endregion

		// =======================| Properties |=======================
		#region Properties

		public UIDialog.UIDialogEvent OnShow
		{
			get { return _onShow; }
			set { _onShow = value; }
		}

		public UIDialog.UIDialogEvent OnRemove
		{
			get { return _onRemove; }
			set { _onRemove = value; }
		}

		public float DisplayTime
		{
			get { return _displayTime; }
			set { _displayTime = value; }
		}

		public bool Modal
		{
			get { return _modal; }
			set { _modal = value; }
		}

		public bool ClickToSkip
		{
			get { return _clickToSkip; }
			set { _clickToSkip = value; }
		}

		public bool ClickAnywhereToSkip
		{
			get { return _clickAnywhereToSkip; }
			set { _clickAnywhereToSkip = value; }
		}

		#endregion

		// =======================| Methods |=======================
		#region Methods: Public

		public void RegisterText(string key, string displayName, bool isConstant = true)
		{
			RegisterField<string, StringKeyValuePair>(key, displayName, _texts, isConstant);
		}

		public void RegisterSprite(string key, string name, bool isConstant = true)
		{
			RegisterField<Sprite, SpriteKeyValuePair>(key, name, _sprites, isConstant);
		}

		public void RegisterTexture2D(string key, string name, bool isConstant = true)
		{
			RegisterField<Texture2D, TextureKeyValuePair>(key, name, _textures, isConstant);
		}

		public void RegisterButton(string key, string name, bool isConstant = true)
		{
			RegisterField<ButtonCallbacks, ButtonInfoKeyValuePair>(key, name, _buttons, isConstant);
		}

		public void SetString(string key, string value)
		{
			SetValue(key, value, _texts);
		}

		public string GetString(string key)
		{
			return GetValue<string, StringKeyValuePair>(key, _texts);
		}

		public void SetSprite(string key, Sprite sprite)
		{
			SetValue(key, sprite, _sprites);
		}

		public Sprite GetSprite(string key)
		{
			return GetValue<Sprite, SpriteKeyValuePair>(key, _sprites);
		}

		public void SetTexture(string key, Texture2D texture)
		{
			SetValue(key, texture, _textures);
		}

		public Texture2D GetTexture(string key)
		{
			return GetValue<Texture2D, TextureKeyValuePair>(key, _textures);
		}

		public void SetButtonCallbacks(string key, ButtonCallbacks info)
		{
			SetValue(key, info, _buttons);
		}

		public ButtonCallbacks GetButtonCallbacks(string key)
		{
			return GetValue<ButtonCallbacks, ButtonInfoKeyValuePair>(key, _buttons);
		}

		/// <summary>
		/// Yields the live entry objects by index, so a change made through an entry shows in this
		/// data.
		/// </summary>
		public IEnumerator<StringKeyValuePair> GetAllStrings()
		{
			for (int i = 0; i < _texts.Count; ++i)
			{
				yield return _texts[i];
			}
		}

		public IEnumerator<SpriteKeyValuePair> GetAllSprites()
		{
			for (int i = 0; i < _sprites.Count; ++i)
			{
				yield return _sprites[i];
			}
		}

		public IEnumerator<TextureKeyValuePair> GetAllTextures()
		{
			for (int i = 0; i < _textures.Count; ++i)
			{
				yield return _textures[i];
			}
		}

		public IEnumerator<ButtonInfoKeyValuePair> GetAllButtonInfos()
		{
			for (int i = 0; i < _buttons.Count; ++i)
			{
				yield return _buttons[i];
			}
		}

		public bool IsKeyDefined(string key)
		{
			// A key counts as defined if any of the four lists holds it, whatever its type.
			return _keyToListIndex.ContainsKey(key);
		}

		#endregion

		//-----------------------------------------------------------------------

		#region Methods: Private

		private void RegisterField<TValue, TKeyValue>(string key, string name, List<TKeyValue> keyValues, bool isConstant = true)
			where TKeyValue : KeyValuePair<TValue>, new() {
			int index = -1;
			if (_keyToListIndex.TryGetValue(key, out index))
			{
				// Catches a key held by another list. If "title" sits at index 0 of _texts and a
				// sprite is registered as "title" while _sprites is empty, 0 >= 0 and it throws;
				// if _sprites holds another key at 0, the key check throws.
				if (index >= keyValues.Count || keyValues[index].Key != key)
				{
					throw new InvalidOperationException(string.Format("{0} Cannot register field at key '{1}', as it is already defined for another type.", kErrorPrefix, key));
				}

				keyValues[index].DisplayName = name;
				keyValues[index].Constant = isConstant;
			}
			else
			{
				keyValues.Add(new TKeyValue { Key = key, DisplayName = name, Constant = isConstant });
				// The new entry is last, so its index is Count - 1, for example 2 after adding to
				// a list of two.
				_keyToListIndex[key] = keyValues.Count - 1;
			}
		}

		private void SetValue<TValue, TKeyValue>(string key, TValue value, List<TKeyValue> keyValues)
			where TKeyValue : KeyValuePair<TValue>, new() {
			int index = -1;
			if (_keyToListIndex.TryGetValue(key, out index))
			{
				if (index >= keyValues.Count || keyValues[index].Key != key)
				{
					throw new InvalidOperationException(string.Format("{0} Cannot set value at key '{1}', as it is already defined for another type.", kErrorPrefix, key));
				}

				keyValues[index].Value = value;
			}
			else
			{
				// An unregistered key gets an entry with only key and value, and no display name
				// or Constant flag is set.
				keyValues.Add(new TKeyValue { Key = key, Value = value });
				_keyToListIndex[key] = keyValues.Count - 1;
			}
		}

		private TValue GetValue<TValue, TKeyValue>(string key, List<TKeyValue> keyValues)
			where TKeyValue : KeyValuePair<TValue> {
			int index = -1;
			if (_keyToListIndex.TryGetValue(key, out index))
			{
				if (index >= keyValues.Count || keyValues[index].Key != key)
				{
					throw new InvalidOperationException(string.Format("{0} Cannot set value at key '{1}', as it is already defined for another type.", kErrorPrefix, key));
				}

				return keyValues[index].Value;
			}

			// An unknown key yields default(TValue) rather than an error.
			return default(TValue);
		}

		#endregion

		// -----------------------------------------------------------------------

		#region Methods: Interface

		void ISerializationCallbackReceiver.OnBeforeSerialize() { }

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			// Rebuilt from scratch because the dictionary is not serialized. A repeated key maps to
			// its last entry.
			_keyToListIndex = new Dictionary<string, int>();
			// Null lists are skipped.
			if (_texts != null)
			{
				for (int i = 0; i < _texts.Count; ++i)
				{
					_keyToListIndex[_texts[i].Key] = i;
				}
			}

			if (_sprites != null)
			{
				for (int i = 0; i < _sprites.Count; ++i)
				{
					_keyToListIndex[_sprites[i].Key] = i;
				}
			}

			if (_textures != null)
			{
				for (int i = 0; i < _textures.Count; ++i)
				{
					_keyToListIndex[_textures[i].Key] = i;
				}
			}

			if (_buttons != null)
			{
				for (int i = 0; i < _buttons.Count; ++i)
				{
					_keyToListIndex[_buttons[i].Key] = i;
				}
			}
		}

		#endregion
	}
}
