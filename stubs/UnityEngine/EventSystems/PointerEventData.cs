// Stand-in for UnityEngine.EventSystems' PointerEventData: the pointer's screen position and the
// camera of the press, set by whoever sends the event.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }
}
