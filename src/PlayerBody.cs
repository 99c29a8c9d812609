/*
 * Wraps the player's rigidbody to sharpen the fall of each jump and to apply platform bounces.
 * Each physics step compares the vertical velocity with the previous step's and adds a downward
 * impulse at the apex. Freeze and Revive switch gravity off and on.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerBody : MonoBehaviour
{
    public float FallImpulse;
    [Header("Runtime")]
    public Rigidbody Rigidbody;
    bool IsAlive;
    private Vector3 prevVelocity;

    void Awake()
    {
        Rigidbody = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        Rigidbody.velocity = Vector3.zero;
        prevVelocity = Vector3.zero;
        IsAlive = true;
    }

    private void FixedUpdate()
    {
        if (!IsAlive) return;

        Vector3 currentVelocity = Rigidbody.velocity;

        // Fires only on the step where vertical velocity turns from zero or rising to falling, so
        // each apex gets one impulse, not every falling step.
        if (prevVelocity.y >= 0 && currentVelocity.y < 0)
        {
            Vector3 impulse = new Vector3(0, -FallImpulse, 0);
            Rigidbody.AddForce(impulse, ForceMode.Impulse);
        }

        prevVelocity = currentVelocity;
    }

    public void HandlePlatform(float forwardImpulse, float bounceImpulse)
    {
        Vector3 impulse = new Vector3(0, bounceImpulse, forwardImpulse);
        // Replaces earlier motion entirely; e.g. bounce 3 and forward 5 give a velocity of (0, 6,
        // 10).
        Rigidbody.velocity = impulse * 2;
    }

    public void Freeze()
    {
        Rigidbody.useGravity = false;
        Rigidbody.velocity = Vector3.zero;
    }

    public void Revive()
    {
        Rigidbody.useGravity = true;
    }
}
