/*
 * Tracks a daily reward streak in PlayerPrefs, using the current date from a web time service.
 * StartManager fetches the date once per app session; later calls reuse the stored day. A date
 * that differs from the stored one advances the day counter, wrapping past MaxDay, and clears the
 * taken flag. AddRewardEvent then reports the day while the reward is untaken, and TakeReward
 * marks it claimed.
 */
using SimpleJSON;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public class DailyRewardManager : MonoBehaviour 
{
	[Header("Settings")]	
    public bool StartManually;
    public string TimeUrl = "http://worldclockapi.com/api/json/est/now";

    [Header("Maximum Rewarded Days")]
    public int MaxDay;

    private const string DAILY_REWARD_PREV = "dailyRewardPrev";
    private const string DAILY_REWARD_COUNTER = "dailyRewardDayCounter";
    private const string IS_CURRENT_REWARD_TAKEN = "dailyRewardIsTaken";

    /// <summary>
    /// Static, so it stays set across scene reloads and later StartManager calls skip the web
    /// request.
    /// </summary>
    private static bool _isDateLoaded;

    // Awake runnes immediately before Start()
    private void Awake()
    {
        if(!StartManually)
            StartManager();
    }

    [Header("Events")]
    public UnityDayEvent AddRewardEvent = new UnityDayEvent();
    public UnityErrorEvent NetworkErrorEvent = new UnityErrorEvent();
    public UnityEvent OnDataLoaded = new UnityEvent();

    // Call This Function when you want to show daily Reward
    public void StartManager()
    {
        // A failed request leaves the flag false, so the next call tries again.
        if (!_isDateLoaded)
        {
            StartCoroutine(LoadCurrentTime());
        }
        else
        {
            OnDataLoaded.Invoke();

            if (!IsRewardTaken())
            {
                AddRewardEvent.Invoke(GetCurrentDay());
            }
        }
    }
	
	
	[ContextMenu("Reset CDay")]
    public void ResetCurrentDay()
    {
        PlayerPrefs.SetInt(IS_CURRENT_REWARD_TAKEN, 0);
        PlayerPrefs.SetString(DAILY_REWARD_PREV, "0-0");
    }

    [ContextMenu("Add Day")]
    public void AddDay()
    {
        PlayerPrefs.SetInt(IS_CURRENT_REWARD_TAKEN, 0);
        PlayerPrefs.SetString(DAILY_REWARD_PREV, "0-0");

        int day = PlayerPrefs.GetInt(DAILY_REWARD_COUNTER);
        day++;
        // Example with MaxDay 7: day 6 becomes 7, which is above 6, so it wraps to 0.
        if (day > MaxDay-1)
        {
            day = 0;
        }
        PlayerPrefs.SetInt(DAILY_REWARD_COUNTER, day);
    }
	
    public static void TakeReward()
    {
        PlayerPrefs.SetInt(IS_CURRENT_REWARD_TAKEN, 1);
    }

    public static bool IsRewardTaken()
    {
        return PlayerPrefs.GetInt(IS_CURRENT_REWARD_TAKEN, 0) == 1 ? true : false;
    }

    public static int GetCurrentDay()
    {
        return PlayerPrefs.GetInt(DAILY_REWARD_COUNTER, 0);
    }

    public static bool IsDataLoaded()
    {
        return _isDateLoaded;
    }

    private IEnumerator LoadCurrentTime()
    {
        // The using declaration disposes the request when the coroutine finishes.
        using var www = UnityWebRequest.Get(TimeUrl);
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            // On failure nothing in PlayerPrefs changes and no reward event fires.
            NetworkErrorEvent.Invoke(www.isNetworkError ? ErrorType.NetworkError : ErrorType.HttpError);
        }
        else
        {
            var data = www.downloadHandler.text;
            // The date string is split on '-' into two numbers; only the second one is compared
            // between runs.
            string date = JSON.Parse(data)["ordinalDate"];

            var d = date.Split('-');

            int[] c_day = GetDate(d);

            int[] prevDate = GetDate(PlayerPrefs.GetString(DAILY_REWARD_PREV, "0-0").Split('-'));

            // With no stored counter this starts at -1, so the first load advances it to day 0.
            int currentDay = PlayerPrefs.GetInt(DAILY_REWARD_COUNTER, -1);
            
            
            // The stored "0-0" means no previous date, as written by ResetCurrentDay or by the
            // default.
            if ((c_day[1] - prevDate[1] == 1) || (prevDate[0]==0 && prevDate[1]==0)) // If it's the next day or there is no previous date, just add one day
            {
                currentDay++;
                if (currentDay > MaxDay - 1)
                    currentDay = 0;
                PlayerPrefs.SetInt(IS_CURRENT_REWARD_TAKEN, 0);
            }
            else if ((c_day[1] - prevDate[1]) != 0) // If its not the same date then add day
            {
                currentDay++;
                
                if (currentDay > MaxDay - 1)
                    currentDay = 0;

                PlayerPrefs.SetInt(IS_CURRENT_REWARD_TAKEN, 0);
            }

            _isDateLoaded = true;

            // This fires before the new counter and date are written, so a listener calling
            // GetCurrentDay here reads the value from before this update.
            OnDataLoaded.Invoke();

            PlayerPrefs.SetInt(DAILY_REWARD_COUNTER, currentDay);
            PlayerPrefs.SetString(DAILY_REWARD_PREV, date);

            if (!IsRewardTaken())
            {
                AddRewardEvent.Invoke(currentDay);
            }
        }
    }

    /// <summary>
    /// Returns {0, 0} when fewer than two parts exist; int.Parse throws on non-numeric parts.
    /// </summary>
    private int[] GetDate(string[] date)
    {
        var d = new int[2];
        if(date.Length > 1)
        {
            d[0] = int.Parse(date[0]);
            d[1] = int.Parse(date[1]);
        }
        else
        {
            d[0] = 0;
            d[1] = 0;
        }
        return d;
    }

    [Serializable]
    public class UnityDayEvent : UnityEvent<int> { }

    [Serializable]
    public class UnityErrorEvent : UnityEvent<ErrorType> { }

    public enum ErrorType
    {
        NetworkError,
        HttpError
    }
}
