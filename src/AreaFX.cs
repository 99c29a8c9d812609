using UnityEngine;

/// <summary>
/// The zone popup: shows the AreaTypedEffect of the landed zone and pops it in and out.
/// </summary>
public class AreaFX : MonoBehaviour
{
    [Header("Effects by PlatformArea.AreaType")]
    public AreaTypedEffect[] Effects;

    public void Show(PlatformArea.AreaType areaType, int score, int multiplier)
    {
        AreaTypedEffect effect = Effects[(int)areaType];
        effect.Show(score, multiplier);
        effect.GetComponent<ScaleEffect>().Show(true);
    }
}
