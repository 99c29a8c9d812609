/*
 * Tints every MeshRenderer under this object with one colour, randomised in Awake when
 * IsRandomColor is set and applied in Start.
 */
using UnityEngine;

public class ColorPainter : MonoBehaviour 
{
    public bool IsRandomColor = true;
    public Color color = Color.white;

    private void Awake()
    {
        if(IsRandomColor)
        {
            // Picking the colour in Awake means it is set before Start paints, and before
            // PaintToColor is called from any other object's Start.
            color = Random.ColorHSV();
        }
    }

    private void Start()
    {
        PaintToColor();
    }

    public void PaintToColor()
    {
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

        foreach(MeshRenderer renderer in renderers)
        {
            // Reading renderer.material gives each renderer its own material instance, so shared
            // materials on other objects keep their colour.
            renderer.material.color = color;
        }
    }

    private void Update()
    {

    }
}
