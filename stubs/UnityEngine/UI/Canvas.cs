// Stand-in for Unity's UnityEngine.Canvas: the root of a UI, which can be enabled or disabled; nothing is
// drawn. Its object gets a RectTransform, as in Unity.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        internal override void OnHostAdded()
        {
            gameObject.UseRectTransform();
        }
    }
}
