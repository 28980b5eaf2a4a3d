using System;
using UnityEngine;
using UnityEngine.Events;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// What a dialog button does when clicked, and whether the click also closes the dialog.
    /// </summary>
    [Serializable]
    public class ButtonCallbacks
    {
        [SerializeField] private UnityEvent _onClick = new UnityEvent();
        [SerializeField] private bool _closeDialogOnClick;

        public UnityEvent OnClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        public bool CloseDialogOnClick
        {
            get { return _closeDialogOnClick; }
            set { _closeDialogOnClick = value; }
        }
    }
}
