// Stand-in for Unity's UnityEngine.UI.RawImage: the UV rectangle its texture is shown through (0,0,1,1 by
// default).
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; }
        }
    }
}
