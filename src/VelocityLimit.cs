using UnityEngine;

/// <summary>
/// Limits the maximum speed.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class VelocityLimit : MonoBehaviour
{
    /// <summary>
    /// Max velocity in each direction.
    /// </summary>
    public float MaxVelocity;

    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        var currentVelocity = rb.velocity;
        if (currentVelocity.magnitude > MaxVelocity)
        {
            // Caps the overall speed, not each axis, and keeps the direction; e.g. velocity (6, 8,
            // 0) with a limit of 5 becomes (3, 4, 0).
            rb.velocity = MaxVelocity * currentVelocity.normalized;
        }
    }
}
