/*
 * Turns joystick or screen drags into a horizontal direction on ControlledPlayer each frame and
 * raises onStartTouch when a hold begins. GameManager listens to onStartTouch on the title screen
 * and sets IsHolding when it changes state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class GameInput : MonoBehaviour
{
    public enum InputType
    {
        ByJoystick,
        ByScreen,
    }

    public Player ControlledPlayer;
    public Joystick Joystick;

    /// <summary>
    /// Fraction of the screen width a drag must cover to reach full direction.
    /// </summary>
    [Range(0.001f, 0.5f)]
    public float ScreenSideDirection;

    public InputType inputType;
    public bool IsHolding;
    public UnityEvent onStartTouch;

    float lastInputX;
    Vector3 startMousePosition;

    private void Update()
    {
        if (ControlledPlayer == null)
        {
            return;
        }

        if (inputType == InputType.ByJoystick)
        {
            UpdateByJoystick();
        }
        else if (inputType == InputType.ByScreen)
        {
            UpdateByScreenInput();
        }
    }

    void UpdateByJoystick()
    {
        ControlledPlayer.Direction = Joystick.Direction;

        bool isActive = Joystick.background.gameObject.activeInHierarchy;

        // Only the change to active raises onStartTouch, so a held joystick does not fire it every
        // frame.
        if (isActive != IsHolding)
        {
            IsHolding = isActive;
            if (IsHolding)
            {
                onStartTouch.Invoke();
            }
        }
    }

    void UpdateByScreenInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            IsHolding = true;
            onStartTouch.Invoke();
            startMousePosition = Input.mousePosition;
            lastInputX = 0;
        }

        if (IsHolding)
        {
            float mouseX = Input.mousePosition.x;
            float direction = mouseX - startMousePosition.x;
            // Moving back against the current drag re-anchors the start at the finger, so
            // direction drops to 0 and a reversal responds at once instead of first undoing the
            // earlier distance.
            if (lastInputX > 0 && direction < lastInputX || lastInputX < 0 && direction > lastInputX)
            {
                startMousePosition.x = mouseX;
                direction = mouseX - startMousePosition.x;
            }
            lastInputX = direction;
        }

        // Example: width 1080 and ScreenSideDirection 0.1 give 108 pixels for full steering, so a
        // 54-pixel drag yields 0.5 and anything past 108 is clamped to 1.
        float data = lastInputX / (Screen.width * ScreenSideDirection);
        data = Mathf.Clamp(data, -1f, 1f);
        ControlledPlayer.Direction = new Vector2(data, 0f);

        // The release frame still applies the last drag; lastInputX is cleared afterwards, so the
        // next frame sends 0.
        if (Input.GetMouseButtonUp(0))
        {
            IsHolding = false;
            lastInputX = 0;
        }
    }
}
