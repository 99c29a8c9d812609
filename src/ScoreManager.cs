/*
 * Keeps the current run's score and turns landing quality into score multipliers. A static session
 * score outlives scene reloads, so a restart keeps the score unless Reset is called first. Each
 * AddScore saves a new best through SaveData and fires onChanged.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScoreManager : MonoBehaviour
{
    public int BaseScore = 1;
    
    public int NormalMultiplier;
    public int GoodMultiplier;
    public int PerfectMultiplier;
    public int SuperPerfectMultiplier;

    [Header("Runtime")] 
    public int CurrentScore;
    public bool IsBest;

    public UnityEvent onChanged;

    private SaveData save;

    /// <summary>
    /// Static, so it survives scene reloads; Awake copies it back into CurrentScore.
    /// </summary>
    private static int SessionScore;

    private void Awake()
    {
        save =  FindObjectOfType<SaveData>();
        CurrentScore = SessionScore;
    }

    public void AddScore(int score)
    {
        CurrentScore += score;
        SessionScore = CurrentScore;
        int best = save.GetBestScore();
        // Only a strictly higher score counts: with best 10 and score 8, adding 5 gives 13, which
        // is greater than 10, so 13 is saved; reaching exactly 10 would not be.
        IsBest = CurrentScore > best;
        if (IsBest)
        {
            save.SetBestScore(SessionScore);
        }
        onChanged.Invoke();
    }

    public int GetSessionScore()
    {
        return SessionScore;
    }

    public int GetMultiplier(PlatformArea.AreaType areaType)
    {
        switch (areaType)
        {
            case PlatformArea.AreaType.Normal:
                return NormalMultiplier;
            case PlatformArea.AreaType.Good:
                return GoodMultiplier;
            case PlatformArea.AreaType.Perfect:
                return PerfectMultiplier;
            case PlatformArea.AreaType.SuperPerfect:
                return SuperPerfectMultiplier;
            default:
                Debug.LogWarning("Unknown multiplier");
                // Unmapped area types fall back to a multiplier of 1.
                return 1;
        }
    } 

    public void Reset()
    {
        // Clears only the static value; CurrentScore changes when the next scene's Awake reads it.
        SessionScore = 0;
    }
}
