// Stand-in for UnityEngine.EventSystems' IPointerUpHandler: receives OnPointerUp from whoever sends the event.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
