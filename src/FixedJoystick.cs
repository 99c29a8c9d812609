/*
 * Turns pointer drags into a joystick input vector, measured from a fixed screen centre found once
 * in Start, and moves the handle to match. Releasing resets both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixedJoystick : Joystick
{
    Vector2 joystickPosition = Vector2.zero;
    Camera cam = new Camera();
    void Start()
    {
        joystickPosition = RectTransformUtility.WorldToScreenPoint(cam, background.position);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        Vector2 direction = eventData.position - joystickPosition;
        // The radius is half the background width. With a width of 200 the radius is 100, so a
        // drag of (50,0) gives (0.5,0), and a longer drag is cut to unit length.
        inputVector = (direction.magnitude > background.sizeDelta.x / 2f) ? direction.normalized : direction / (background.sizeDelta.x / 2f);
        ClampJoystick();
        handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        inputVector = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }
}
