using UnityEngine;

/// <summary>
/// Relation of FOV to velocity.
/// </summary>
public class SpeedFOV : MonoBehaviour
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
    /// Maximum FOV.
    /// </summary>
    public float MaximumFov;

    /// <summary>
    /// Velocity to FOV modificator.
    /// </summary>
    public float VelocityToFOVModificator;

    /// <summary>
    /// Camera with default FOV.
    /// </summary>
    public Camera CameraWithDefaultFOV;

    /// <summary>
    /// Velocity source.
    /// </summary>
    public Rigidbody VelocityTarget;

    private float DefaultFOV;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        DefaultFOV = CameraWithDefaultFOV.fieldOfView;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {

        Vector3 movement = VelocityTarget.velocity;

        float speed = movement.magnitude;

        if (speedType == RelationType.Z)
        {
            speed = movement.z;
        }

        if (speedType == RelationType.Y)
        {
            speed = movement.y;
        }

        // Modificator times speed is the share of the span from default to maximum FOV that gets
        // used; e.g. default 60, maximum 90, modificator 0.05 and speed 10 give 60 + 30 * 0.5 =
        // 75.
        float fov = DefaultFOV + ((MaximumFov - DefaultFOV) * (VelocityToFOVModificator * speed));

        // Keeps negative Z or Y speeds from going below the default FOV and high speeds from going
        // past the maximum.
        fov = Mathf.Clamp(fov, DefaultFOV, MaximumFov);

        CameraWithDefaultFOV.fieldOfView = fov;
    }
}
