using UnityEngine;

/// <summary>
/// Keeps one interstitial ad loaded and shows it on request.
/// </summary>
public class InterstitialAD : MonoBehaviour
{
    public static void OnStart()
    {
        IronSource.Agent.loadInterstitial();
    }

    public static void RequestAD()
    {
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
        }
        // The next one loads at once, so it is ready by the next request.
        IronSource.Agent.loadInterstitial();
    }
}
