/*
 * Singleton that shows ironSource rewarded videos and applies their rewards. RequestAd sets a
 * pending flag and swaps in the ad background canvas. Update then polls availability and shows the
 * video once one is ready. Each ironSource callback brings the main canvas back. When a reward
 * arrives, its reward name selects the effect: gems, bonus level, revive or skin rental.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RewardedVideoManager : MonoBehaviour
{
    public Canvas RewardedVideoBg;
    public Canvas MainCanvas;
    public GameManager GameManager;

    [Header("Bonus Level")] 
    public GameObject ShowAdButton;
    public GameObject playButton;
    public GameObject skipButton;
    
    [Header("Revive")] 
    public GameObject reviveButton;
    public GameObject restartButton;
    public GameObject restart2Button;
    public GameObject continueButton;
    public GameObject lastScore;
    public GameObject bestScore;

    public static RewardedVideoManager instance;

    private void Awake()
    {
        // The first instance becomes the shared one; any later copy destroys its own GameObject.
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

    private string _adPlacement;
    private bool _needToShowAd = false;
    void Start()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
    }

    private void OnDestroy()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;
    }

    public void RequestAd(string placement)
    {
        // Requests are dropped until daily reward data has loaded.
        if (!DailyRewardManager.IsDataLoaded())
        {
            return;
        }
        _needToShowAd = true;
        _adPlacement = placement;
        EnableRewardedVideoCanvas();
    }
    
    public void EnableMainCanvas()
    {
        // In the editor the canvases are never swapped, because there is no real ad to show.
        if (!Application.isEditor)
        {
            MainCanvas.gameObject.SetActive(true);
            RewardedVideoBg.gameObject.SetActive(false);
        }
        
    }

    public void EnableRewardedVideoCanvas()
    {
        
        if (!Application.isEditor)
        {
            MainCanvas.gameObject.SetActive(false);
            RewardedVideoBg.gameObject.SetActive(true);
        }
        
    }
    

    void Update()
    {
        // Polls every frame, so the request waits for availability; clearing the flag after the
        // call shows the ad only once.
        if (_needToShowAd && IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo(_adPlacement);
            _needToShowAd = false;
        }
            
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError obj)
    {
        EnableMainCanvas();
    }

    public void RewardedVideoAdRewardedEvent(IronSourcePlacement obj)
    {
        EnableMainCanvas();
        // A null placement only restores the main canvas.
        if (obj != null)
        {
            var rewardName = obj.getRewardName();
            var rewardAmount = obj.getRewardAmount();
            if (rewardName.Equals("Gems"))
            {
                // Adds the reward amount from the placement to the player's collected currency.
                GameManager.CurrentPlayer.Collector.Collect(rewardAmount);
            }
            
            if (rewardName.Equals("Bonus_level"))
            {
                BonusLevelUI.isNextLevelBonus = true;
                // Marks the next level as a bonus with a count of 2 and swaps the ad button for
                // the play button.
                BonusLevelUI.BonusLevelCount = 2;
                ShowAdButton.SetActive(false);
                playButton.SetActive(true);
                skipButton.SetActive(false);
            }
            
            if (rewardName.Equals("Revive"))
            {
                GameManager gameManager = FindObjectOfType<GameManager>();
                // Puts the player 2 units above the last platform it landed on, then leaves only
                // the continue button showing.
                gameManager.CurrentPlayer.Body.transform.position = gameManager.level.LastLandedPlatform.transform.position + Vector3.up * 2;
                
                reviveButton.SetActive(false);
                restartButton.SetActive(false);
                continueButton.SetActive(true);
                lastScore.SetActive(false);
                bestScore.SetActive(false);
                restart2Button.SetActive(false);
                
            }
            
            if (rewardName.Equals("Skin_time"))
            {
               
                // Starts a timed rental of the skin being tried.
                TryNewSkin.instance.SetRent();

            }
            
        }
    }

    private void RewardedVideoAdEndedEvent()
    {
        EnableMainCanvas();
    }

    private void RewardedVideoAdStartedEvent()
    {
        EnableMainCanvas();
    }

    private void RewardedVideoAvailabilityChangedEvent(bool obj)
    {
        // Losing availability restores the main canvas, but a pending request stays flagged, so
        // Update still shows the ad once one becomes available.
        if (!obj)
            EnableMainCanvas();
    }

    private void RewardedVideoAdClosedEvent()
    {
        EnableMainCanvas();
    }

    private void RewardedVideoAdOpenedEvent()
    {
        EnableMainCanvas();
    }

}
