/*
 * Turns a drag over the background image into a stick value clamped to the unit circle and moves
 * the first child's image to match. Releasing the pointer resets both to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    Image background;
    Image joystick;
    Vector2 input;

    void Awake()
    {
        background = GetComponent<Image>();
        joystick = transform.GetChild(0).GetComponent<Image>();
    }

    public float GetHorizontal()
    {
        return input.x;
    }

    public float GetVertical()
    {
        return input.y;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 point;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(background.rectTransform, eventData.position, eventData.pressEventCamera, out point);

        Vector2 size = background.rectTransform.sizeDelta;
        point.x = point.x / size.x;
        point.y = point.y / size.y;

        // With the pivot at the lower-left corner, a local point (50, 100) in a 100 by 100 rect
        // maps to (0, 1). A corner value such as (1, 1) exceeds length 1 and is normalized to
        // about (0.71, 0.71).
        input = new Vector2(point.x * 2 - 1, point.y * 2 - 1);
        input = input.sqrMagnitude > 1 ? input.normalized : input;

        joystick.rectTransform.anchoredPosition = new Vector2(input.x * (size.x / 2), input.y * (size.y / 2));
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        joystick.rectTransform.anchoredPosition = Vector2.zero;
    }
}
