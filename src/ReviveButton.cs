/*
 * Requests a "Revive" rewarded video; in the editor it calls the reward handler at once with a
 * placement whose reward name matches the "Revive" case.
 */
using UnityEngine;

public class ReviveButton : MonoBehaviour
{
    public void OnRevivePressed()
    {
        if (Application.isEditor)
        {
            var ironSourcePlacement = new IronSourcePlacement("Revive", "Revive", 1);
            
            RewardedVideoManager.instance.RewardedVideoAdRewardedEvent(ironSourcePlacement);
            return;
        }
        
        RewardedVideoManager.instance.RequestAd("Revive");
    }
}
