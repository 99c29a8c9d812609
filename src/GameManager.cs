/*
 * Runs one level: Awake sets timing, builds either a normal or a bonus level from the saved level
 * number, restores collectables and starts the ad and Facebook SDKs. Start measures the run length
 * from the player to the farthest platform and enters Title, or Gameplay straight away for a bonus
 * level. During Gameplay, Update reports progress and switches to Fail or Win. SetState applies
 * each state's effects and then hands the state to the UI. Platforms report landings through
 * HandlePlatform, which scores them. Restarting reloads the scene, while BonusLevelUI's static
 * flag carries bonus state over.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;
using LorriTro;
using Facebook.Unity;

public class GameManager : MonoBehaviour
{
    public enum GameState // В какой именно сейчас фазе игры
    {
        Loading,        // Длится от запуска приложения до Title
        Title,          // Ожидание нажатия мышкой - начало геймплея
        Gameplay,
        Fail,
        Win,            // Переходим на следующий уровень, либо ожидаем кнопку рестарт
    }

    public const int FRAME_RATE = 60;

    private static GameState DefaultState = GameState.Title;


    public Player CurrentPlayer;
    public GameInput Input;
    public GameUI UI;
    public Level level;
    public SaveData save;
    public ScoreManager Score;

    [Header("FXs")]
    public GameObject ImpactFXPrefab;

    public GameState CurrentGameState;

    private float StartZ; // z-позиция игрока перед запуском уровня
    private float TargetZ; // z-позиция последней платформы


    private void Awake()
    {
        Application.targetFrameRate = FRAME_RATE;
        // A physics step of 0.02 seconds; timeScale is reset to 1 on every scene load.
        Time.fixedDeltaTime = 1/50f;
        Time.timeScale = 1;

        int currentLevelNumber = save.GetLevel();
        FindObjectOfType<LevelColors>().LevelNumber = currentLevelNumber;
        UI.SetLevel(currentLevelNumber);

        // The static flag set by BonusLevelUI on the previous win decides which kind of level this
        // scene builds.
        if (BonusLevelUI.isNextLevelBonus)
        {
            level.CreateBonusLevel(currentLevelNumber);
            UI.LevelProgress.SetBonusLevel();
        }
        else
        {
            level.CreateLevel(currentLevelNumber);
        }

        // Each landing scores this base times the area multiplier, so later levels pay more.
        Score.BaseScore = currentLevelNumber;

        // Assigning the field directly does not raise onCollected, so the restore triggers no
        // haptic or save.
        CurrentPlayer.Collector.collected = save.GetCollected();

        CurrentPlayer.Collector.onCollected.AddListener(HandlePlayerCollected);
        
        
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IronSource.Agent.init("IRONSOURCE_IOS_APP_KEY", IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL); 
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            IronSource.Agent.init("IRONSOURCE_ANDROID_APP_KEY", IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL); 
        }

        // Runs on every platform, after the platform-specific init above.
        IronSource.Agent.validateIntegration();

        InterstitialAD.OnStart(); 
        FB.Init(); 
        
        
        
    }
    
    void OnApplicationPause(bool isPaused) {
        // Forwards pause and resume to the ad agent.
        IronSource.Agent.onApplicationPause(isPaused);
    }

    public bool IsTittleScreen()
    {
        return CurrentGameState == GameState.Title;    
    }

    private void HandlePlayerCollected(bool onCollect)
    {
        if (SettingUI.isHapticOn)
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
        // The total is written to the save after every pickup.
        save.SetCollectables(CurrentPlayer.Collector.collected);
    }

    private void Start()
    {
        StartZ = CurrentPlayer.Body.transform.position.z;

        PlatformBody[] platforms = FindObjectsOfType<PlatformBody>();
        foreach (PlatformBody platform in platforms)
        {
            float platformZ = platform.transform.position.z;
            // TargetZ starts at 0, so only platforms ahead of z 0 can raise it.
            if(platformZ > TargetZ)
            {
                TargetZ = platformZ;
            }
        }

        // Turns the farthest platform position into a distance: StartZ 2 and farthest platform 102
        // give TargetZ 100.
        TargetZ -= StartZ;
        
        DOTween.useSmoothDeltaTime = true;
        
        // Bonus levels skip the title screen and start moving at once.
        if (!BonusLevelUI.isNextLevelBonus)
        {
            SetState(GameState.Title);
        }
        else
        {
            SetState(GameState.Gameplay);
        }

        FindObjectOfType<DailyRewardManager>().StartManager();
    }

    private void SetState(GameState state)
    {
        CurrentGameState = state;

        // Removing first keeps StartGameplay registered at most once, and only while in Title, so
        // the first touch there starts play.
        Input.onStartTouch.RemoveListener(StartGameplay);
        UI.SetBestScore(save.GetBestScore().ToString());
        switch (state)
        {
            case GameState.Title:
                
                Input.onStartTouch.AddListener(StartGameplay);
                Input.IsHolding = false;

                // If the request is still there ask the player to accept it
                if (TryNewSkin.instance.NeedToShowRequest() && TryNewSkin.state==0 && (save.GetLevel()!=5 && save.GetLevel()!=15 && save.GetLevel()!=25))
                {
                    TryNewSkin.instance.ShowPopUP();
                }
                

               
                break;
            case GameState.Gameplay:
                
                Input.IsHolding = true;
                CurrentPlayer.Body.Rigidbody.useGravity = true;
                level.StartGameplay();
                
                break;
            case GameState.Fail:
                
                if (SettingUI.isHapticOn)
                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Failure);
                
                // Moving the HUD to the last sibling draws it above the other UI under the same
                // parent.
                UI.InGameHUD.GetComponent<Transform>().SetAsLastSibling();
                RewardedVideoManager.instance.restartButton.SetActive(true);
                RewardedVideoManager.instance.continueButton.SetActive(false);
                UI.SetLastScore(Score.GetSessionScore() + "");
                CurrentPlayer.Kill();
                
                TryNewSkin.instance.OnLose();

                break;
            case GameState.Win:
                
                if (SettingUI.isHapticOn)
                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Success);
                
                // Request Review after 5th, 15 and 25th level win //
                if (Application.platform == RuntimePlatform.IPhonePlayer && (save.GetLevel() == 5 || save.GetLevel() == 15 || save.GetLevel() == 25))
                {
                    RateInsideAppiOS.DisplayReviewDialog();
                }

                
                TryNewSkin.instance.OnWin();


                // This must run before OnLevelEnd, which clears the bonus flag; a bonus win does
                // not advance the saved level.
                if (!BonusLevelUI.isNextLevelBonus)
                {
                    save.IncreaseLevel();
                }

                // OnLevelEnd receives the level number after the increase; when it returns false,
                // every fifth call to IncreaseVideoCounter or later passes true to ShowWin.
                if(!UI.BonusLevelUi.OnLevelEnd(save.GetLevel()))
                {
                    if (save.IncreaseVideoCounter() >= 5)
                    {
                        UI.ShowWin(true);
                    }
                    else
                    {
                        UI.ShowWin(false);
                    }
                }
                else
                {
                    UI.ShowWin(false);
                }

                // Clearing the target stops the camera from following the player after the win.
                FindObjectOfType<GameCamera>().TargetToFollow = null;
                break;
        }

        // The UI is switched last, after the branch above has set its labels and buttons.
        UI.SetState(state);
    }

    public void StartGameplay()
    {
        SetState(GameState.Gameplay);
    }

    public void RestartScene()
    {
        // A pending skin request reverts the player to skin 0 before the scene reloads.
        if (TryNewSkin.instance.NeedToShowRequest())
        {
            SkinManager.instance.UpdatePlayerSkin(0);
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void Update()
    {
        if (CurrentGameState != GameState.Gameplay)
        {
            return;
        }

        Vector3 playerPosition = CurrentPlayer.Body.transform.position;
        float d = playerPosition.z - StartZ;
        // Progress is the fraction of the run covered: with TargetZ 100 and the player 50 units
        // past StartZ it reports 0.5.
        UI.UpdateProgress(d/TargetZ);
        if (level.IsFall(playerPosition))
        {
            SetState(GameState.Fail);
        }
        // A fall wins over the completion check in the same frame: a level ends once.
        else if (level.IsComplete(playerPosition))
        {
                
            SetState(GameState.Win);
        }
    }

    public void HandlePlatform(Platform platform, PlatformArea landArea, Vector3 point)
    {
        int multiplier = Score.GetMultiplier(landArea.areaType);

        // Example: on level 12 with a multiplier of 3, a landing adds 36.
        int scoreToAdd = Score.BaseScore * multiplier;
        Score.AddScore(scoreToAdd);

        if (!BonusLevelUI.isNextLevelBonus)
        {
            // The score popup is hidden on bonus levels.
            UI.areaFX.Show(landArea.areaType, scoreToAdd, multiplier);
        }

        // Stored on the level so later checks can use the most recent landing.
        level.LastLandedPlatform = platform;

        Instantiate(ImpactFXPrefab, point, Quaternion.identity);

        var feedbackType = GetVibration(landArea.areaType);
        if (SettingUI.isHapticOn)
        iOSHapticFeedback.Instance.Trigger(feedbackType);
    }

    /// <summary>
    /// Maps the landing area to haptic strength; Perfect and SuperPerfect share the heavy impact,
    /// and any other area falls back to the light one.
    /// </summary>
    iOSHapticFeedback.iOSFeedbackType GetVibration(PlatformArea.AreaType areaType)
    {
        switch (areaType)
        {
            case PlatformArea.AreaType.Normal:
                return iOSHapticFeedback.iOSFeedbackType.ImpactLight;
            case PlatformArea.AreaType.Good:
                return iOSHapticFeedback.iOSFeedbackType.ImpactMedium;
            case PlatformArea.AreaType.Perfect:
                return iOSHapticFeedback.iOSFeedbackType.ImpactHeavy;
            case PlatformArea.AreaType.SuperPerfect:
                return iOSHapticFeedback.iOSFeedbackType.ImpactHeavy;
        }

        return iOSHapticFeedback.iOSFeedbackType.ImpactLight;
    }
}
