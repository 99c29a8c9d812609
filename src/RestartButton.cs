/*
 * Wires the attached Button at Start so a click restarts the scene through GameManager, first
 * clearing the session score and afterwards asking for an interstitial ad when those options are
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class RestartButton : MonoBehaviour
{
    public bool showAD = false;
    public bool NeedToResetScore = false;
    private void Start()
    {
        GameManager gameManager = FindObjectOfType<GameManager>();
        if (NeedToResetScore)
        {
            // Added before RestartScene, so the static session score is cleared before the new
            // scene's ScoreManager reads it in Awake.
            GetComponent<Button>().onClick.AddListener(gameManager.Score.Reset);
            
        }
        GetComponent<Button>().onClick.AddListener(gameManager.RestartScene);

        if (showAD)
        {
            GetComponent<Button>().onClick.AddListener(ShowADS);
        }
    }

    public void ShowADS()
    {
        GameManager gameManager = FindObjectOfType<GameManager>();
        // No ad is requested when ads are disabled by purchase or when the game state is Fail.
        if (!IAPManager.isADDisabled && gameManager.CurrentGameState != GameManager.GameState.Fail)
        {
            InterstitialAD.RequestAD();
        }
        
        
    }
}
