using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's progress bar; a bonus level gets its own colour.
/// </summary>
public class LevelProgress : MonoBehaviour
{
    public Image Fill;
    public Color BonusColor = Color.yellow;

    public void SetProgress(float progress)
    {
        Vector3 scale = Fill.rectTransform.localScale;
        scale.x = Mathf.Clamp01(progress);
        Fill.rectTransform.localScale = scale;
    }

    public void SetBonusLevel()
    {
        Fill.color = BonusColor;
    }
}
