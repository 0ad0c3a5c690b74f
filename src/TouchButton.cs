/*
 * Button that also records whether it is held, setting isPressed on pointer down and clearing it
 * on pointer up, for TouchInput to poll.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchButton : Button
{
    public bool isPressed;

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        isPressed = true;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        isPressed = false;
    }
}
