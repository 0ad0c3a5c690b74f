// Stand-in for UnityEngine.EventSystems' PointerEventData: screen position and press camera, set by the sender.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }
}
