// Stand-in for uGUI's controls (UnityEngine.UI; Unity engine, not available here): Selectable, Button,
// Toggle with its ToggleGroup, and InputField. A click invokes a Button's onClick if it is interactable
// and active; a Toggle's isOn fires onValueChanged on a change and keeps its group to one toggle on.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Selectables take the pointer themselves (Unity's do, for their highlight), so a press on a
    // button does not reach a handler on a parent.
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        public virtual bool IsInteractable() => interactable;
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent _onClick;
        public ButtonClickedEvent onClick => _onClick ?? (_onClick = new ButtonClickedEvent());

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        ToggleEvent _onValueChanged;
        public ToggleEvent onValueChanged => _onValueChanged ?? (_onValueChanged = new ToggleEvent());

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // In an active group a toggle turning on turns the others off; the last one on stays on
                // unless the group allows all off.
                if (m_Group != null && m_Group.isActiveAndEnabled && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public ToggleGroup group
        {
            get => m_Group;
            set { SetGroup(value); m_Group = value; }
        }

        void SetGroup(ToggleGroup g)
        {
            if (m_Group != null) m_Group.toggles.Remove(this);
            if (g == null || !IsActive()) return;
            if (!g.toggles.Contains(this)) g.toggles.Add(this);
            if (m_IsOn) g.NotifyToggleOn(this);
        }
        void OnEnable() => SetGroup(m_Group);
        void OnDisable() { if (m_Group != null) m_Group.toggles.Remove(this); }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal bool AnyTogglesOn() => toggles.Exists(t => t.isOn);
        internal void NotifyToggleOn(Toggle on)
        {
            foreach (var t in toggles.ToArray()) if (t != on) t.isOn = false;
        }
        // As Unity's: with switching off not allowed, the first toggle starts on if none is.
        void Start()
        {
            if (!allowSwitchOff && toggles.Count > 0 && !AnyTogglesOn()) toggles[0].isOn = true;
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        OnChangeEvent _onValueChanged;
        public OnChangeEvent onValueChanged => _onValueChanged ?? (_onValueChanged = new OnChangeEvent());

        [SerializeField] string m_Text = "";
        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
