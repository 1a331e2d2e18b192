// Stand-in for Unity UI's UnityEngine.EventSystems.EventTrigger (Unity UI is not here): a list of entries whose callbacks run on their kind of pointer event.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        Drag = 5
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        private List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get
            {
                if (m_Delegates == null)
                {
                    m_Delegates = new List<Entry>();
                }
                return m_Delegates;
            }
            set { m_Delegates = value; }
        }

        // Unity's input module calls this while the pointer drags over the object.
        public virtual void OnDrag(PointerEventData eventData)
        {
            Execute(EventTriggerType.Drag, eventData);
        }

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == id && entry.callback != null)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }

        // A copy keeps the entries but not the listeners added at run time, as Unity's Instantiate does.
        internal override void OnCloned()
        {
            base.OnCloned();
            if (m_Delegates != null)
            {
                List<Entry> copy = new List<Entry>();
                foreach (Entry entry in m_Delegates)
                {
                    copy.Add(new Entry { eventID = entry.eventID });
                }
                m_Delegates = copy;
            }
        }
    }
}
