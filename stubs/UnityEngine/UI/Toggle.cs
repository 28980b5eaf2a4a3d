// Stand-in for the Unity engine's UI Toggle and ToggleGroup (no Unity code; written for this project's callers).
// A click flips isOn, and every change fires onValueChanged. A toggle that comes on switches the others in its
// group off; a group that does not allow switching off keeps its last toggle on (and still reports it). A toggle
// belongs to its group while it is active and enabled, as the engine's does.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public ToggleGroup group { get { return m_Group; } set { SetToggleGroup(value, true); } }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (m_Group != null && m_Group.isActiveAndEnabled && IsActive()
                    && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        protected override void OnEnable()
        {
            SetToggleGroup(m_Group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null)
            {
                m_Group.Unregister(this);
            }
            if (setMemberValue)
            {
                m_Group = newGroup;
            }
            if (newGroup != null && IsActive())
            {
                newGroup.Register(this);
                if (m_IsOn)
                {
                    newGroup.NotifyToggleOn(this);
                }
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        internal void Register(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        internal void Unregister(Toggle toggle) { m_Toggles.Remove(toggle); }

        internal bool AnyTogglesOn() { return m_Toggles.Exists(t => t.isOn); }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }
    }
}
