// Stand-in for the TextMesh Pro package (not available here): the game only imports the TMPro namespace
// and calls nothing in it, so one empty UI text type is enough for `using TMPro;` to compile.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.MaskableGraphic
    {
    }
}
