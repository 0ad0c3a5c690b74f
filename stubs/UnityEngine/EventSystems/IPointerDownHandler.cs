// Stand-in for UnityEngine.EventSystems' IPointerDownHandler: receives OnPointerDown from whoever sends the event.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
