using System;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// A keyed value as dialogs and their data keep it. DisplayName is the label shown for the key;
    /// a Constant pair was registered by code.
    /// </summary>
    [Serializable]
    public class KeyValuePair<T>
    {
        [SerializeField] private string _key;
        [SerializeField] private T _value;
        [SerializeField] private string _displayName;
        [SerializeField] private bool _constant;

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public T Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public bool Constant
        {
            get { return _constant; }
            set { _constant = value; }
        }
    }
}
