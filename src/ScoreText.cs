/*
 * Shows the ScoreManager's current score and toggles a best-score marker, refreshing whenever the
 * manager raises onChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour
{

    public GameObject BestMark;

    ScoreManager score;
    Text text;

    // Use this for initialization
    void Start ()
    {
        score = FindObjectOfType<ScoreManager>();
        text = GetComponent<Text>();

        // Renders once immediately, because the listener only fires on later changes.
        UpdateText();
        score.onChanged.AddListener(UpdateText);
    }

    void UpdateText()
    {
        text.text = score.CurrentScore.ToString();
        if (BestMark != null) BestMark.SetActive(score.IsBest);
    }
}
