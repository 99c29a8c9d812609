/*
 * Shows a Collector's total in a Text and shifts the crystal icon left as the number grows wider.
 * The base icon position is taken in Awake, and Start draws the first value before subscribing to
 * onCollected, which redraws the text on each collection and may play a ScaleEffect.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectorText : MonoBehaviour 
{
    public Collector Target;
    public Text text;

    public Text textTest;
    public Image cristallIcon;

    public Camera camc;

    private Vector3 baseCrystalPos;

    private void Awake()
    {
        // Taking the base position once means each update offsets from it rather than stacking
        // shifts.
        baseCrystalPos = cristallIcon.rectTransform.anchoredPosition;
    }

    private void Start()
    {  
        UpdateText();
        Target.onCollected.AddListener(HandleCollect);
    }

    private void HandleCollect(bool needScaleUp)
    {
        UpdateText();

        ScaleEffect scaleEffect = GetComponent<ScaleEffect>();
        // The scale pulse needs both the flag from Collect and a ScaleEffect on this object.
        if(needScaleUp && scaleEffect != null)
        {
            scaleEffect.Show(false);
        }
    }

    private void UpdateText ()
    {
        text.text = Target.collected.ToString();

        Vector3 newCrystalPos = cristallIcon.rectTransform.anchoredPosition;

        float d = 0f;
        // The offset in pixels depends on the character count: for example 250 has three
        // characters, so the icon sits 37 units left of its base; seven or more characters leave d
        // at 0.
        if (text.text.Length == 1)
        {
            d = 22;
        }
        else if (text.text.Length == 2)
        {
            d = 32;
        }
        else if (text.text.Length == 3)
        {
            d = 37;
        }
        else if (text.text.Length == 4)
        {
            d = 46;
        }
        else if (text.text.Length == 5)
        {
            d = 54;
        }
        else if (text.text.Length == 6)
        {
            d = 62;
        }

        newCrystalPos.x = baseCrystalPos.x - d;
        cristallIcon.rectTransform.anchoredPosition = newCrystalPos;
    }
}
