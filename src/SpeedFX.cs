using UnityEngine;

/// <summary>
/// Relation of FX emmission to speed.
/// </summary>
public class SpeedFX : MonoBehaviour
{
    /// <summary>
    /// Type of speed detection.
    /// </summary>
    public enum RelationType
    {
        /// <summary>
        /// Velocity.magnitude.
        /// </summary>
        Magnitude,

        /// <summary>
        /// Velocity.z.
        /// </summary>
        Z,

        /// <summary>
        /// Velocity.y.
        /// </summary>
        Y
    }

    /// <summary>
    /// Type of speed detection.
    /// </summary>
    public RelationType speedType;

    /// <summary>
    /// Speed which needs to be exceeded for emmission.
    /// Rate of emission is calculated as `(Speed - SpeedThreshold) * RateFactor`.
    /// </summary>
    public float SpeedThreshold;

    /// <summary>
    /// Rate factor.
    /// </summary>
    public float RateFactor;

    /// <summary>
    /// Speed source.
    /// </summary>
    public Rigidbody VelocityTarget;

    ParticleSystem FX;

    void Awake()
    {
        FX = GetComponent<ParticleSystem>();
        var emissionModule = FX.emission;
        // No particles are emitted until the first Update sets a rate.
        emissionModule.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
    }

    void Update()
    {
        Vector3 movement = VelocityTarget.velocity;

        float CurrentSpeed = movement.magnitude;

        if (speedType == RelationType.Z)
        {
            CurrentSpeed = movement.z;
        }

        if (speedType == RelationType.Y)
        {
            CurrentSpeed = movement.y;
        }

        float rate = 0f;
        // Below the threshold the rate stays zero, and so do negative Z or Y speeds. E.g.
        // threshold 5, factor 10 and speed 8 give (8 - 5) * 10 = 30 per second.
        if (CurrentSpeed >= SpeedThreshold)
        {
            rate = (CurrentSpeed - SpeedThreshold) * RateFactor;
        }
        // Setting the rate through this struct copy still changes the particle system.
        var emissionModule = FX.emission;
        emissionModule.rateOverTime = new ParticleSystem.MinMaxCurve(rate);
    }
}
