// Stand-in for UnityEngine.EventSystems' IDragHandler: receives OnDrag from whoever sends the event.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
