// Stand-in for Unity's UnityEngine.UI.Shadow and Outline: UI effects that can be switched on and off;
// nothing is drawn.
namespace UnityEngine.UI
{
    public class Shadow : Behaviour
    {
    }

    public class Outline : Shadow
    {
    }
}
