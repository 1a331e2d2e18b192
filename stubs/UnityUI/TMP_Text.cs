// Stand-in for TextMesh Pro's TMPro.TMP_Text and TextMeshProUGUI (TextMesh Pro is not here): components that hold their text.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        protected string m_text = string.Empty;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
