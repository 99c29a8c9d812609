using UnityEngine;

/// <summary>
/// The game's screens: one panel a state, the labels, the progress bar and the zone popup.
/// </summary>
public class GameUI : MonoBehaviour
{
    [Header("Panels")]
    public GameObject TitlePanel;
    public GameObject InGameHUD;
    public GameObject FailPanel;
    public GameObject WinPanel;

    [Header("Labels")]
    public DefaultText LevelText;
    public DefaultText BestScoreText;
    public DefaultText LastScoreText;

    [Header("Parts")]
    public LevelProgress LevelProgress;
    public BonusLevelUI BonusLevelUi;
    public AreaFX areaFX;

    public void SetLevel(int level)
    {
        LevelText.SetUp(level.ToString());
    }

    public void SetBestScore(string score)
    {
        BestScoreText.SetUp(score);
    }

    public void SetLastScore(string score)
    {
        LastScoreText.SetUp(score);
    }

    public void SetState(GameManager.GameState state)
    {
        TitlePanel.SetActive(state == GameManager.GameState.Title);
        // The HUD keeps the score in view after the level ends.
        InGameHUD.SetActive(state != GameManager.GameState.Title);
        FailPanel.SetActive(state == GameManager.GameState.Fail);
        WinPanel.SetActive(state == GameManager.GameState.Win);
    }

    public void UpdateProgress(float progress)
    {
        LevelProgress.SetProgress(progress);
    }

    /// <summary>
    /// With true the bonus level is offered for a rewarded video, with a skip beside it.
    /// </summary>
    public void ShowWin(bool offerBonusLevel)
    {
        RewardedVideoManager.instance.ShowAdButton.SetActive(offerBonusLevel);
        RewardedVideoManager.instance.skipButton.SetActive(offerBonusLevel);
        RewardedVideoManager.instance.playButton.SetActive(false);
    }
}
