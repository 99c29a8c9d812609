/*
 * Shows whether the iOS in-app review dialog call succeeded in an on-screen text.
 */
using UnityEngine;
using RabaGames;
using UnityEngine.UI;

public class RateTest : MonoBehaviour {

    public Text InfoText;

    public void RateButtonClicked()
    {
        bool result = RateInsideAppiOS.DisplayReviewDialog();
        InfoText.text = "Result: " + result;
    }
}
