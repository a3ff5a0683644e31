// Stand-in for Unity's UnityEngine.RectTransform: the Transform of UI objects. It behaves as a Transform
// here (no layout); a GameObject's Transform is swapped for one by AddComponent<RectTransform>() or by a UI
// component calling GameObject.UseRectTransform.

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }
    }
}
