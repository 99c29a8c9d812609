using System;
using UnityEngine;

/// <summary>
/// Colours a level by its number: the main camera's background and the zones of every platform.
/// </summary>
public class LevelColors : MonoBehaviour
{
    [Serializable]
    public class PlatformColor
    {
        public Color Normal, Good, Perfect, SuperPerfect;
    }

    [Header("Cameras")]
    public Camera MainCamera;
    public Camera PrevewCamera;

    [Header("Palettes")]
    public Color[] BackgroundColors;
    public PlatformColor[] PlatformColors;

    [Header("Runtime")]
    public int LevelNumber;

    private void Start()
    {
        // Palettes repeat: level 1 takes the first, and after the last one the first comes again.
        int index = Mathf.Max(LevelNumber - 1, 0);
        MainCamera.backgroundColor = BackgroundColors[index % BackgroundColors.Length];
        PlatformColor color = PlatformColors[index % PlatformColors.Length];
        foreach (Platform platform in FindObjectsOfType<Platform>())
        {
            platform.SetColor(color);
        }
    }
}
