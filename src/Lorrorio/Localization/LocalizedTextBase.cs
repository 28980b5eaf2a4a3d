using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Localization
{
    /// <summary>
    /// A text shown from a localization key, formatted with the arguments last given. SetTextKey and
    /// FormatText write at once, even before Awake (an inactive object); once awake, the text is also
    /// rewritten whenever the culture changes.
    /// </summary>
    public abstract class LocalizedTextBase : MonoBehaviour
    {
        private static readonly List<LocalizedTextBase> _awake = new List<LocalizedTextBase>();

        [SerializeField]
        private string _textKey;

        private object[] _args = new object[0];

        protected abstract string Text { get; set; }

        private void Awake()
        {
            Init(true);
        }

        private void OnDestroy()
        {
            _awake.Remove(this);
        }

        /// <summary>
        /// Registers for culture changes and localizes. With autoSetTextKey, a text that has no key
        /// yet takes its current text as key: a label in a scene holds its key as its text.
        /// </summary>
        protected virtual void Init(bool autoSetTextKey)
        {
            if (!_awake.Contains(this))
            {
                _awake.Add(this);
            }
            if (autoSetTextKey && string.IsNullOrEmpty(_textKey))
            {
                _textKey = Text;
            }
            Refresh();
        }

        public void SetTextKey(string key)
        {
            _textKey = key;
            Refresh();
        }

        public void FormatText(params object[] args)
        {
            _args = args;
            Refresh();
        }

        internal static void RefreshAll()
        {
            for (int i = 0; i < _awake.Count; ++i)
            {
                _awake[i].Refresh();
            }
        }

        private void Refresh()
        {
            if (!string.IsNullOrEmpty(_textKey))
            {
                Text = _textKey.Localize(_args);
            }
        }
    }
}
