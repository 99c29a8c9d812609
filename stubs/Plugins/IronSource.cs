// Stand-in for the IronSource ad service (not rebuilt): videos play at once and pay what the host's placement table says.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    static readonly Dictionary<string, (string name, int amount)> rewards = new Dictionary<string, (string, int)>();
    bool interstitialLoaded;
    public bool Initialized { get; private set; }
    public int InterstitialsShown { get; private set; }
    public int RewardedVideosShown { get; private set; }

    // The dashboard's table: what a rewarded video shown for a placement pays.
    public static void SetPlacementReward(string placement, string rewardName, int amount) => rewards[placement] = (rewardName, amount);

    // Not initialised, no table, no counts, no event handlers.
    internal static void HostReset()
    {
        rewards.Clear();
        Agent.Initialized = Agent.interstitialLoaded = false;
        Agent.InterstitialsShown = Agent.RewardedVideosShown = 0;
        IronSourceEvents.Clear();
    }

    public void init(string appKey, params string[] adUnits)
    {
        Initialized = true;
        Debug.Log("IronSource: init " + appKey + " [" + string.Join(", ", adUnits) + "]");
    }
    public void validateIntegration() => Debug.Log("IronSource: validateIntegration");
    public void onApplicationPause(bool isPaused) { }

    /// <summary>
    /// True as soon as init has run, unlike IronSource, which reports a video available only after
    /// one has loaded.
    /// </summary>
    public bool isRewardedVideoAvailable() => Initialized;

    /// <summary>
    /// All events fire synchronously inside this call, unlike IronSource, whose events arrive later
    /// as the ad opens, plays and closes.
    /// </summary>
    public void showRewardedVideo(string placementName)
    {
        Debug.Log("IronSource: showRewardedVideo " + placementName);
        if (!Initialized) { IronSourceEvents.ShowFailed(new IronSourceError(509, "Show Fail - No ads to show")); return; }
        IronSourceEvents.Opened();
        IronSourceEvents.Started();
        if (!rewards.TryGetValue(placementName, out var r))
        {
            IronSourceEvents.ShowFailed(new IronSourceError(524, "Placement " + placementName + " is not in the table"));
            return;
        }
        RewardedVideosShown++;
        IronSourceEvents.Rewarded(new IronSourcePlacement(placementName, r.name, r.amount));
        IronSourceEvents.Ended();
        IronSourceEvents.Closed();
    }

    public void loadInterstitial() { if (Initialized) interstitialLoaded = true; }
    public bool isInterstitialReady() => interstitialLoaded;
    public void showInterstitial()
    {
        if (!interstitialLoaded) return;
        interstitialLoaded = false;
        InterstitialsShown++;
        Debug.Log("IronSource: showInterstitial");
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo", INTERSTITIAL = "interstitial";
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    /// <summary>
    /// Never raised in this stub, unlike IronSource, which raises it when a video becomes available
    /// or stops being available.
    /// </summary>
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void Opened() => onRewardedVideoAdOpenedEvent?.Invoke();
    internal static void Started() => onRewardedVideoAdStartedEvent?.Invoke();
    internal static void Rewarded(IronSourcePlacement p) => onRewardedVideoAdRewardedEvent?.Invoke(p);
    internal static void ShowFailed(IronSourceError e) => onRewardedVideoAdShowFailedEvent?.Invoke(e);
    internal static void Ended() => onRewardedVideoAdEndedEvent?.Invoke();
    internal static void Closed() => onRewardedVideoAdClosedEvent?.Invoke();
    internal static void Clear()
    {
        onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent = onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null; onRewardedVideoAdRewardedEvent = null; onRewardedVideoAdShowFailedEvent = null;
    }
}

public class IronSourceError
{
    readonly int code; readonly string description;
    public IronSourceError(int code, string description) { this.code = code; this.description = description; }
    public override string ToString() => code + " : " + description;
}

public class IronSourcePlacement
{
    readonly string placementName, rewardName; readonly int rewardAmount;
    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    { this.placementName = placementName; this.rewardName = rewardName; this.rewardAmount = rewardAmount; }
    public string getRewardName() => rewardName;
    public int getRewardAmount() => rewardAmount;
    public override string ToString() => placementName + " : " + rewardName + " : " + rewardAmount;
}
