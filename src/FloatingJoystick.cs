/*
 * Shows the joystick background where a press lands and hides it on release. While dragging, input
 * is the pointer's offset from a tracked centre divided by the radius, and that centre is pulled
 * along once the pointer passes the radius.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingJoystick : Joystick
{
    Vector2 joystickCenter = Vector2.zero;
    void Start()
    {
        background.gameObject.SetActive(false);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        Vector2 direction = eventData.position - joystickCenter;
        float radius = background.sizeDelta.x / 2f;
        inputVector = (direction.magnitude > radius) ? direction.normalized : direction / radius;
        float difference = direction.magnitude - radius;
        if (difference > 0)
        {
            // Moves the centre by the overshoot so the pointer sits on the rim. With the centre at
            // (0,0), a radius of 100 and the pointer at (150,0), the new centre is (50,0).
            joystickCenter = joystickCenter + direction.normalized * difference;
        }
        ClampJoystick();
        handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        background.gameObject.SetActive(true);
        background.position = eventData.position;
        handle.anchoredPosition = Vector2.zero;
        joystickCenter = eventData.position;
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        background.gameObject.SetActive(false);
        inputVector = Vector2.zero;
    }
}
