// Stand-in for Unity UI's UnityEngine.UI.Scrollbar (Unity UI is not here): holds the handle's size.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        private float m_Size = 0.2f;

        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); }
        }
    }
}
