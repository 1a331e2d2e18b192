// Stand-in for Unity UI's UnityEngine.UI.Selectable and Button (Unity UI is not here): a press selects the object and a click runs onClick;
// interactable takes the object's animator to its Normal or Disabled state.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                m_Interactable = value;
                // As Unity's transition by animation: the control's animator goes to its Normal or Disabled state.
                Animator animator = gameObject.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.SetTrigger(value ? "Normal" : "Disabled");
                }
            }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        // As Unity's: a press on an interactable control makes it the selected object.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable())
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // As Unity's: a click runs onClick only on an active, interactable button.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            m_OnClick.Invoke();
        }

        // A copy does not keep the listeners added at run time, as Unity's Instantiate does.
        internal override void OnCloned()
        {
            base.OnCloned();
            m_OnClick = new ButtonClickedEvent();
        }
    }
}
