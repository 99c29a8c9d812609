/*
 * Plays a one-shot effect with DOTween: the object grows by ScaleFactor while its child mesh fades
 * to full transparency over AnimTime, using the set ease.
 */
using DG.Tweening;
using UnityEngine;

public class RadialEffect : MonoBehaviour
{
    public float AnimTime;
    public float ScaleFactor;
    public Ease ease;
    
    private MeshRenderer mesh;

    private void Awake()
    {
        mesh = GetComponentInChildren<MeshRenderer>();
        // The mesh stays hidden until Show is called.
        mesh.enabled = false;
    }

    public void Show()
    {
        Vector3 currentScale = transform.localScale;
        // Scales from the current scale, so calling Show again multiplies the scale again.
        currentScale *= ScaleFactor;
        transform.DOScale(currentScale,AnimTime).SetEase(ease);
        mesh.enabled = true;
        
        // Reads the material color and tweens only its alpha to 0, keeping the RGB values.
        Color currentColor = mesh.material.color;
        currentColor.a = 0;
        mesh.material.DOColor(currentColor, AnimTime).SetEase(ease);
    }
}
