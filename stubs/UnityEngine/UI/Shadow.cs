// Stand-in for Unity's UnityEngine.UI.Shadow and Outline: UI effects that can be switched on and off and
// have an effect colour; nothing is drawn.
namespace UnityEngine.UI
{
    public class Shadow : Behaviour
    {
        Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }
    }

    public class Outline : Shadow
    {
    }
}
