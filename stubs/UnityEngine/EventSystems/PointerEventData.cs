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

        public int pointerId { get; set; }

        public Vector2 position { get; set; }

        // Screen-space movement since the last event.
        public Vector2 delta { get; set; }

        public Vector2 pressPosition { get; set; }

        public int clickCount { get; set; }
    }
}
