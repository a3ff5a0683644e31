// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: an empty component here (no input
// modules, no raycasting); it exists so PointerEventData can be made in Unity's form.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
