// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData and PointerEventData: plain data handed to
// the pointer handlers. The EventSystem argument may be null.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }

        // Screen-space movement since the last event.
        public Vector2 delta { get; set; }
    }
}
