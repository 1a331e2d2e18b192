// Stand-in for Unity UI's UnityEngine.UI.Toggle (Unity UI is not here): isOn, and onValueChanged when it changes; a click flips it.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn = true;
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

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
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        // As Unity's: a click on an active, interactable toggle flips it.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any mouse button flips it here; Unity's toggle flips only on left clicks.
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            m_OnValueChanged = new ToggleEvent();
        }
    }
}
