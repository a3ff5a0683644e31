// Stand-in for Unity's UnityEngine.UI.Selectable and SpriteState: the base of UI controls, with the
// interactable flag and the sprites used for its states (only stored; no transitions are played).
namespace UnityEngine.UI
{
    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }

        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        bool m_Interactable = true;
        SpriteState m_SpriteState;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public SpriteState spriteState
        {
            get { return m_SpriteState; }
            set { m_SpriteState = value; }
        }

        internal override void OnHostAdded()
        {
            gameObject.UseRectTransform();
        }
    }
}
