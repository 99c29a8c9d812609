/*
 * Persists level, collectable count, best score and a rewarded-video counter in PlayerPrefs, with
 * defaults for missing keys.
 */
using UnityEngine;

public class SaveData : MonoBehaviour
{

    const string LEVEL = "level";
    const string COLLECTED = "collected";
    const string SCORE_BEST = "score_best";
    const string REWARDED_VIDEO_COUNTER = "rewarded_video_counter";
    const string IS_PLAYER_SEND = "rewarded_video_counter";


    public int GetLevel()
    {
        return PlayerPrefs.GetInt(LEVEL, 1);
    }

    /// <summary>
    /// Reads the stored level, which defaults to 1, and writes it back one higher. A first call on
    /// a fresh install therefore stores 2.
    /// </summary>
    public void IncreaseLevel()
    {
        int level = GetLevel();
        level++;

        PlayerPrefs.SetInt(LEVEL, level);
        PlayerPrefs.Save();

    }

    [ContextMenu("Set Level: 25")]
    public void SetLevel()
    {
        PlayerPrefs.SetInt(LEVEL, 25);
    }

    public int GetCollected()
    {
        // Defaults to 0 until SetCollectables has written a value.
        return PlayerPrefs.GetInt(COLLECTED, 0);
    }

    public void SetCollectables(int value)
    {
        int collected = GetCollected();
        collected = value;

        PlayerPrefs.SetInt(COLLECTED, collected);
        PlayerPrefs.Save();

    }

    public int GetBestScore()
    {
        return PlayerPrefs.GetInt(SCORE_BEST, 0);
    }

    /// <summary>
    /// Writes the given score unconditionally, so callers must compare against GetBestScore first
    /// if only higher scores should be kept.
    /// </summary>
    public void SetBestScore(int sessionScore)
    {
        PlayerPrefs.SetInt(SCORE_BEST, sessionScore);
        PlayerPrefs.Save();
    }



    public int GetVideoCounter()
    {
        return PlayerPrefs.GetInt(REWARDED_VIDEO_COUNTER, 0);
    }

    /// <summary>
    /// The returned value is the incremented count even when the stored count wraps. For example, a
    /// stored 4 becomes 5, so 0 is saved but 5 is returned, letting callers act on every fifth
    /// video.
    /// </summary>
    public int IncreaseVideoCounter()
    {
        int counter = GetVideoCounter();
        counter++;
        
        if (counter >= 5)
        {
            ResetVideoCounter();
        }
        else
        {
            PlayerPrefs.SetInt(REWARDED_VIDEO_COUNTER, counter);
            PlayerPrefs.Save();
        }

        return counter;
    }

    public void ResetVideoCounter()
    {
        PlayerPrefs.SetInt(REWARDED_VIDEO_COUNTER, 0);
        PlayerPrefs.Save();
    }

}
