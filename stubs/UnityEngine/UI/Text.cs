// Stand-in for Unity's UnityEngine.UI.Text: the string shown (null is stored as empty, as in Unity).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
