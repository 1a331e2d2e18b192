// Stand-in for Unity UI's UnityEngine.EventSystems.EventSystem, its event data and IPointerClickHandler (Unity UI is not here): keeps the selected object; the player selects what it presses.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        private GameObject m_CurrentSelected;

        // A Unity scene holds an EventSystem; here the first call makes one on its own GameObject.
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        // Unity's input module selects the Selectable pressed, and selects null on a press beside the UI.
        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }
    }

    // Unity's handler of a click (Button, Toggle): the input module calls it on the control clicked.
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        public GameObject selectedObject
        {
            get { return m_EventSystem == null ? null : m_EventSystem.currentSelectedGameObject; }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }
    }
}
