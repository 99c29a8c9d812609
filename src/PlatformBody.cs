/*
 * Works out which scoring area of a platform a player landed in and reports it. Awake caches this
 * object's PlatformArea components and keeps the zero-radius one as the fallback. On a collision
 * with a player, the horizontal distance from this object's center picks the smallest area whose
 * radius covers it. That area is passed to the player, then to the GameManager with the landing
 * point, and a perfect landing also shows the radial effect.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class PlatformBody : MonoBehaviour
{
    public RadialEffect PerfectEffect;

    private PlatformArea DefaultArea;
    private PlatformArea[] areas;

    private void Awake()
    {
        areas = GetComponents<PlatformArea>();
        foreach (PlatformArea area in areas)
        {
            // If several areas have radius 0, the last one returned becomes the default.
            if (area.Radius == 0)
            {
                DefaultArea = area;
            }
        }
        if (DefaultArea == null)
        {
            Debug.LogWarning("There is no default platform area with radius `0`!");
        }
    }

    private void OnDrawGizmosSelected()
    {
        PlatformArea[] areas = GetComponents<PlatformArea>();
        foreach (PlatformArea area in areas)
        {
            Vector3 pos1 = transform.position;
            pos1.x += area.Radius;

            Vector3 pos2 = pos1;
            pos2.y++;

            Gizmos.color = area.RadiusColor;
            Gizmos.DrawLine(pos1, pos2);
        }
    }

    private PlatformArea GetLandedArea(float landRadius)
    {
        PlatformArea result = null;
        foreach (PlatformArea area in areas)
        {
            // Zero-radius areas are never candidates here. With radii 0.5 and 1.5, a landing at
            // 0.3 fits both and picks 0.5, one at 0.8 picks 1.5, and one at 2.0 fits none, so the
            // default is used.
            if (landRadius <= area.Radius && area.Radius > 0)
            {
                if (result == null || result.Radius > area.Radius)
                {
                    result = area;
                }
            }
        }
        if (result == null)
        {
            // default
            result = DefaultArea;
        }
        return result;
    }

    private void OnCollisionEnter(Collision other)
    {
        Player player = other.transform.GetComponentInParent<Player>();
        if (player == null)
        {
            return;
        }

        Vector3 groundComparison = other.transform.position - transform.position;
        // Height is dropped so only horizontal distance from the center is compared with the
        // radii.
        groundComparison.y = 0;
        float landRadius = groundComparison.magnitude;

        PlatformArea landedArea = GetLandedArea(landRadius);
        player.HandlePlatformLanding(landedArea);

        Vector3 worldpos = other.transform.position;
        var manager = FindObjectOfType<GameManager>();
        Platform platform = GetComponentInParent<Platform>();
        manager.HandlePlatform(platform, landedArea, worldpos);

        if (landedArea.areaType == PlatformArea.AreaType.Perfect && PerfectEffect != null)
        {
            PerfectEffect.Show();
        }
    }
}
