// Stand-in for TextMesh Pro's TMPro.TMP_InputField (TextMesh Pro is not here): holds its text and whether it has the focus.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        private string m_Text = string.Empty;
        private bool m_IsFocused;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public bool isFocused
        {
            get { return m_IsFocused; }
        }

        // Unity opens the keyboard and focuses the field; here it only marks the focus.
        public void ActivateInputField()
        {
            m_IsFocused = true;
        }
    }
}
