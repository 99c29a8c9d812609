using UnityEngine;

/// <summary>
/// The shop's donation video button: it pops in when shown, and a click asks for a video that pays
/// "Gems".
/// </summary>
[RequireComponent(typeof(ScaleEffect))]
public class OnShowAndClick : MonoBehaviour
{
    [Header("Rewarded video")]
    public string Placement = "Donation_video";

    public void OnShow()
    {
        GetComponent<ScaleEffect>().Show(false);
    }

    public void OnClick()
    {
        RewardedVideoManager.instance.RequestAd(Placement);
    }
}
