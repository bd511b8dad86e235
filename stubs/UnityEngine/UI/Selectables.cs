// Stand-in for Unity's UnityEngine.UI controls: Selectable, Button, Toggle, ToggleGroup, InputField, ScrollRect; state in fields, callbacks invoked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable && CanvasGroup.Allows(gameObject, false);
        }

        /// <summary>
        /// The pointer button and the navigation mode are ignored here, while Unity's Selectable
        /// selects only on a left-button press and only when navigation is not None.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [NonSerialized] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>
        /// Any pointer button fires onClick here, while Unity's Button reacts only to the left
        /// button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
                m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [NonSerialized] public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                    m_Group.toggles.Remove(this);
                m_Group = value;
                if (m_Group != null && IsActive())
                    Register();
            }
        }

        bool InActiveGroup
        {
            get { return m_Group != null && m_Group.isActiveAndEnabled && IsActive(); }
        }

        void Register()
        {
            if (!m_Group.toggles.Contains(this))
                m_Group.toggles.Add(this);
            if (m_IsOn && InActiveGroup)
                m_Group.TurnOthersOff(this);
        }

        // Turning on switches the group's other toggles off; turning the group's last toggle off is refused when the group disallows it.
        internal void Set(bool value, bool byGroup = false)
        {
            if (m_IsOn == value)
                return;
            if (!value && !byGroup && InActiveGroup && !m_Group.allowSwitchOff && !m_Group.toggles.Any(t => t != this && t.m_IsOn))
                return;
            m_IsOn = value;
            if (value && InActiveGroup)
                m_Group.TurnOthersOff(this);
            onValueChanged.Invoke(m_IsOn);
        }

        protected override void OnEnable()
        {
            if (m_Group != null)
                Register();
        }

        protected override void OnDisable()
        {
            if (m_Group != null)
                m_Group.toggles.Remove(this);
        }

        /// <summary>
        /// Any pointer button flips the toggle here, while Unity's Toggle reacts only to the left
        /// button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
                Set(!m_IsOn);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        [NonSerialized] internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        internal void TurnOthersOff(Toggle on)
        {
            foreach (Toggle t in toggles.ToList())
                if (t != on)
                    t.Set(false, true);
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] string m_Text = "";
        [NonSerialized] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [NonSerialized] SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text
        {
            get { return m_Text; }
            // The text is stored as given, while Unity's InputField also applies its character
            // limit and content-type validation before storing it.
            set
            {
                value = value ?? "";
                if (m_Text == value)
                    return;
                m_Text = value;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        /// <summary>
        /// Nothing here scrolls, so this event fires only when a caller invokes it, while Unity's
        /// ScrollRect raises it whenever its scroll position changes.
        /// </summary>
        [NonSerialized] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public Vector2 velocity { get; set; }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public virtual void StopMovement()
        {
            velocity = Vector2.zero;
        }
    }
}
