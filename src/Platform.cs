/*
 * Colors a platform's four paint-area renderers from one level color set, each area taking its
 * matching color.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    public Transform CollectableSpawn;

    [Header("Paint areas")]
    public MeshRenderer NormalArea, GoodArea, PerfectArea, SuperPerfectArea;


    public void SetColor(LevelColors.PlatformColor color)
    {
        PaintArea(NormalArea, color.Normal);
        PaintArea(GoodArea, color.Good);
        PaintArea(PerfectArea, color.Perfect);
        PaintArea(SuperPerfectArea, color.SuperPerfect);
    }

    private void PaintArea(MeshRenderer area, Color color)
    {
        // Unassigned areas are skipped, so a platform may omit any of the four.
        if (area != null)
        {
            area.material.color = color;
        }
    }
}
