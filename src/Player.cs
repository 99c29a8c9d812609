/*
 * Holds the player's steering input and passes death, revival and platform landings on to its body
 * and motor. Kill and Revive both zero Direction, so the motor's next step has no sideways drift.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [Header("Injections")]
    public PlayerBody Body;
    public Collector Collector;
    [Header("Runtime")]
    public Vector2 Direction;

    public PlayerMotor motor;
    private void Awake()
    {
        motor = GetComponent<PlayerMotor>();
    }
    public void Kill()
    {
        Body.Freeze();
        motor.SetPause(true);
        Direction = Vector2.zero;
    }
    public void Revive()
    {
        Body.Revive();
        motor.SetPause(false);
        Direction = Vector2.zero;
    }
    public void HandlePlatformLanding(PlatformArea landArea)
    {
        // The platform's impulses go straight to the body, which overwrites the velocity instead
        // of adding to it.
        Body.HandlePlatform(landArea.ForwardImpulse, landArea.BounceImpulse);
    }
}
