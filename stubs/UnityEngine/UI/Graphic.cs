// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic: the base of UI visuals, with a colour
// and the RectTransform of its object (given when the component is added, as in Unity). Nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        internal override void OnHostAdded()
        {
            gameObject.UseRectTransform();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
