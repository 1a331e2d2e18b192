// Stand-in for Unity UI's UnityEngine.UI.InputField (Unity UI is not here): text, and onValueChanged when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string m_Text = string.Empty;
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                // Unity also validates and truncates the text here; this stub stores it unchanged.
                string newText = value ?? string.Empty;
                if (m_Text == newText)
                {
                    return;
                }
                m_Text = newText;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            m_OnValueChanged = new OnChangeEvent();
        }
    }
}
