using UnityEngine;

/// <summary>
/// One landing zone of a platform. Several sit on one PlatformBody; radius 0 marks the default zone.
/// </summary>
public class PlatformArea : MonoBehaviour
{
    public enum AreaType
    {
        Normal,
        Good,
        Perfect,
        SuperPerfect,
    }

    [Header("Zone")]
    public float Radius;
    public Color RadiusColor = Color.white;
    public AreaType areaType;

    [Header("Impulses")]
    public float ForwardImpulse;
    public float BounceImpulse;
}
