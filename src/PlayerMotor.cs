/*
 * Moves the player kinematically each physics step from Player.Direction. It blends steering speed
 * with a forward speed and clamps x to the borders on bonus levels; SetPause stops it. The
 * rigidbody is reached through Player.Body, so a Player with its Body set must be on the same
 * object.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Player))]
public class PlayerMotor : MonoBehaviour
{
    public float ForwardSpeed;
    public float DirectionSpeed;
    [Range(0, 1)]
    public float ForwardDirectionDependence;

    private Player Player;
    [Header("Borders")]
    public float BonusLevelBorders;
    public float BonusLevelBorders2;
    bool isPaused;

    private void Awake()
    {
        Player = GetComponent<Player>();
    }

    private void Start()
    {
    }
    public void SetPause(bool state)
    {
        isPaused = state;
    }
    private void FixedUpdate()
    {
        if (!isPaused)
            UpdateSpeed(Time.fixedDeltaTime);
    }

    private void UpdateSpeed(float deltaTime)
    {
        // Clamping to length 1 keeps diagonal or oversized input from going past DirectionSpeed.
        Vector2 direction = Vector2.ClampMagnitude(Player.Direction, 1);
        Vector3 directionVector = new Vector3(direction.x, 0, direction.y);
        directionVector *= DirectionSpeed;

        // Full-length input scales forward speed by 1 - ForwardDirectionDependence; e.g. with
        // dependence 0.5 and input magnitude 1, forward speed is halved, while zero input keeps it
        // whole.
        float forwardReleaseDependence = 1 - direction.magnitude * ForwardDirectionDependence;
        directionVector.z += forwardReleaseDependence * ForwardSpeed;

        Rigidbody rigidbody = Player.Body.Rigidbody;
        Vector3 rigidbodyPosition = rigidbody.position;

        Vector3 nextPosition = rigidbodyPosition + directionVector * deltaTime;
        if (BonusLevelUI.isNextLevelBonus)
        {
            nextPosition.x = Mathf.Clamp(
                nextPosition.x,
                -BonusLevelBorders,
                BonusLevelBorders
            );
        }
            // MovePosition moves the body to the computed point instead of pushing it with forces.
            rigidbody.MovePosition(nextPosition);
    }

    public void HandleForwardSpeed(float forwardImpulse)
    {
        ForwardSpeed = forwardImpulse;
    }

    public void Stop()
    {
    }
}
