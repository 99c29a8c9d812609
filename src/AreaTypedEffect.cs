/*
 * Show picks a random template from TextVariants, substitutes the multiplier and score into its
 * placeholders, and writes the result to the Text on this object, fetched on first use.
 */
using UnityEngine;
using UnityEngine.UI;


public class AreaTypedEffect : MonoBehaviour
{
    [Header("_s_ for score, _m_ for multiplier")]
    public string[] TextVariants;
    Text TextField;
    public void Show(int score, int multiplier)
    {
        if (TextField == null)
        {
            TextField = GetComponent<Text>();
        }
        var rndNumInAr = UnityEngine.Random.Range(0, TextVariants.Length);
        var text = TextVariants[rndNumInAr];
        text = text.Replace("_m_", multiplier.ToString());
        text = text.Replace("_s_", score.ToString());
        TextField.text = text;
    }
}
