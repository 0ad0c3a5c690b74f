// Stand-in for UnityEngine.UI's Selectable: a UI control that keeps whether a pointer is down on
// it (no selection visuals).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        protected bool isPointerDown { get; set; }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            isPointerDown = true;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            isPointerDown = false;
        }
    }
}
