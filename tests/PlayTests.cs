/*
 * Gameplay tests for a level: starting by tap or joystick, steering, camera follow, progress,
 * landing scores, crystal pickup, failing, reviving, winning and the rules behind them. PlayTest
 * adds shortcuts for the ball position and the progress fill, a counter of clones by name, Land to
 * wait for a scored landing, and SteerOff to drive the ball off the platforms. Tests seed
 * PlayerPrefs before Launch, then drive input through Host or call managers directly. They check
 * state, saves, and the ad, review and haptic counters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public abstract class PlayTest : GameTest
{
    protected static Vector3 Ball => Game.CurrentPlayer.Body.transform.position;

    /// <summary>
    /// Progress is the fill's x scale, expected to run from 0 to 1 over a level.
    /// </summary>
    protected static float Progress => Game.UI.LevelProgress.Fill.rectTransform.localScale.x;

    /// <summary>
    /// Unity names instantiated copies with a "(Clone)" suffix, so this counts live copies of a
    /// prefab.
    /// </summary>
    protected static int Clones(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

    /// <summary>
    /// Records the score and waits for it to rise, so a true result means a landing was scored.
    /// </summary>
    protected static bool Land()
    {
        int score = Game.Score.CurrentScore;
        return RunUntil(() => Game.Score.CurrentScore > score);
    }

    // Presses, drags the finger far right and holds it there until the ball has fallen, then lets go where it started.
    protected static void SteerOff()
    {
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 3f);
        Host.SetMouse(true, start);
        Host.Frame();
        // The finger moves 40% of the screen width right and is held until the state leaves
        // Gameplay.
        Host.SetMouse(true, start + new Vector2(Screen.width * 0.4f, 0));
        RunUntil(() => Game.CurrentGameState != GameManager.GameState.Gameplay);
        Host.SetMouse(false, start);
        Host.Frame();
    }
}

public class PlayLevelTests : PlayTest
{
    [Fact]
    public void TapStartsPlayDragSteersCameraFollowsAndProgressReachesOne()
    {
        Launch();
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 3f);
        Host.SetMouse(true, start);
        Host.Frame();
        Assert.Equal(GameManager.GameState.Gameplay, Game.CurrentGameState);
        // A 200-pixel drag held for 10 frames should move the ball past x 0.5 while progress stays
        // under 0.1.
        Host.SetMouse(true, start + new Vector2(200, 0));
        Host.Frames(10);
        Host.SetMouse(false, start + new Vector2(200, 0));
        Host.Frame();
        Assert.True(Ball.x > 0.5f);
        Assert.True(Progress > 0 && Progress < 0.1f);
        Vector3 camera = Find<GameCamera>().transform.position;
        // The camera follows the ball's x and stays 8 units behind it in z.
        Assert.Equal(Ball.x, camera.x, 3);
        Assert.Equal(Ball.z - 8, camera.z, 3);

        Assert.Equal(GameManager.GameState.Win, Play());
        Assert.Equal(1f, Progress);
        // After a full level, the last landed platform lies beyond z 40.
        Assert.True(Game.level.LastLandedPlatform.transform.position.z > 40);
    }

    [Fact]
    public void JoystickPressStartsPlayAndItsDragSteers()
    {
        Launch();
        // With joystick input, pointer events are fed to the joystick directly instead of through
        // the mouse.
        Game.Input.inputType = GameInput.InputType.ByJoystick;
        Joystick joystick = Game.Input.Joystick;
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 3f);
        joystick.OnPointerDown(new PointerEventData { position = start });
        Host.Frame();
        Assert.Equal(GameManager.GameState.Gameplay, Game.CurrentGameState);
        joystick.OnDrag(new PointerEventData { position = start + new Vector2(150, 0) });
        Host.Frames(10);
        joystick.OnPointerUp(new PointerEventData { position = start + new Vector2(150, 0) });
        Host.Frame();
        Assert.True(Ball.x > 0.5f);
        Assert.Equal(Ball.x, Find<GameCamera>().transform.position.x, 3);
        Assert.Equal(GameManager.GameState.Win, Play());
        Assert.Equal(1f, Progress);
    }
}

public class ScoreLandingTests : PlayTest
{
    [Fact]
    public void FirstLandingScoresPerfectSavesBestAndShowsEffects()
    {
        Launch();
        Tap();
        Assert.True(Land());

        // The first landing on level 1 scores 3 and is saved as the new best with the best mark
        // shown.
        Assert.Equal(3, Game.Score.CurrentScore);
        Assert.Equal(3, Game.save.GetBestScore());
        Assert.True(Find<ScoreText>().BestMark.activeSelf);
        // The perfect label may read either "+3" or "x3".
        Assert.Contains(TextOf(Game.UI.areaFX.Effects[(int)PlatformArea.AreaType.Perfect]), new[] { "PERFECT +3", "PERFECT x3" });
        Assert.Equal(1, Clones("ImpactFX"));
        PlatformBody first = Object.FindObjectsOfType<PlatformBody>().First(p => p.transform.position.z == 0);
        Assert.True(first.PerfectEffect.GetComponentInChildren<MeshRenderer>().enabled);
        // The landing is expected to trigger one heavy impact haptic and one ImpactFX clone.
        Assert.Equal(new[] { iOSHapticFeedback.iOSFeedbackType.ImpactHeavy }, iOSHapticFeedback.Instance.Triggered);
    }
}

public class CollectCrystalsTests : PlayTest
{
    [Fact]
    public void PassingACrystalAddsItsValueSavesItAndUpdatesTheCounter()
    {
        // Starting from 9, the first crystal gives 10, which is saved and shown. The icon x is
        // expected at 468 and one CrystalPop clone is spawned.
        PlayerPrefs.SetInt("collected", 9);
        Launch();
        Tap();
        Assert.True(RunUntil(() => Game.CurrentPlayer.Collector.collected > 9));

        Assert.Equal(10, Game.CurrentPlayer.Collector.collected);
        Assert.Equal(10, Game.save.GetCollected());
        CollectorText counter = Find<CollectorText>();
        Assert.Equal("10", TextOf(counter));
        Assert.Equal(500 - 32, counter.cristallIcon.rectTransform.anchoredPosition.x);
        Assert.Equal(1, Clones("CrystalPop"));
    }
}

public class FailAndRestartTests : PlayTest
{
    [Fact]
    public void FallingOffShowsFailWithLastScoreAndRestartReloadsWithScoreReset()
    {
        Launch();
        SteerOff();

        Assert.Equal(GameManager.GameState.Fail, Game.CurrentGameState);
        Assert.True(Game.UI.FailPanel.activeSelf);
        Assert.True(Game.Score.CurrentScore > 0);
        Assert.Equal(Game.Score.CurrentScore.ToString(), TextOf(Game.UI.LastScoreText));

        // The old manager is kept to prove restart builds a new one, back on the title with score
        // 0, level 1 and no interstitial.
        GameManager failed = Game;
        Click(RewardedVideoManager.instance.restartButton);
        Host.Frame();
        Assert.NotSame(failed, Game);
        Assert.Equal(GameManager.GameState.Title, Game.CurrentGameState);
        Assert.Equal(0, Game.Score.CurrentScore);
        Assert.Equal("LEVEL 1", TextOf(Game.UI.LevelText));
        Assert.Equal(0, IronSource.Agent.InterstitialsShown);
    }

    [Fact]
    public void FallingPastTheLastPlatformFailsWithoutWinning()
    {
        Launch();
        Tap();
        float last = Object.FindObjectsOfType<PlatformBody>().Max(p => p.transform.position.z);
        // The ball is placed one unit below the fall margin, just past the last platform. Falling
        // wins over reaching the end: fail shows, win does not, and the level stays 1.
        Game.CurrentPlayer.Body.transform.position = new Vector3(0, -Game.level.FallMargin - 1, last + 1);
        Host.Frame();

        Assert.Equal(GameManager.GameState.Fail, Game.CurrentGameState);
        Assert.True(Game.UI.FailPanel.activeSelf);
        Assert.False(Game.UI.WinPanel.activeSelf);
        Assert.Equal(1, Game.save.GetLevel());
    }
}

public class ReviveTests : PlayTest
{
    [Fact]
    public void ReviveVideoPutsBallAboveLastPlatformAndContinueResumesPlay()
    {
        Launch();
        SteerOff();
        Platform last = Game.level.LastLandedPlatform;
        RewardedVideoManager video = RewardedVideoManager.instance;

        Click(video.reviveButton);
        Host.Frame();
        Assert.Equal(1, IronSource.Agent.RewardedVideosShown);
        // Revive is expected to play one video and put the ball 2 units above the last landed
        // platform, swapping the revive button for continue.
        Assert.Equal(last.transform.position + Vector3.up * 2, Ball);
        Assert.True(video.continueButton.activeSelf);
        Assert.False(video.reviveButton.activeSelf);

        Click(video.continueButton);
        Assert.Equal(GameManager.GameState.Gameplay, Game.CurrentGameState);
        // The next scored landing is on that same platform.
        Assert.True(Land());
        Assert.Same(last, Game.level.LastLandedPlatform);
        Assert.Equal(GameManager.GameState.Gameplay, Game.CurrentGameState);
    }
}

public class WinAndNextLevelTests : PlayTest
{
    [Fact]
    public void WinSavesNextLevelStopsCameraAndContinueLoadsItWithInterstitial()
    {
        // IncreaseVideoCounter turns 3 into 4, then returns 5 and stores 0. This test expects the
        // ad button hidden after the first win and shown, with the counter at 0, after the second.
        PlayerPrefs.SetInt("rewarded_video_counter", 3);
        Launch();
        Assert.Equal(GameManager.GameState.Win, Play());

        Assert.Equal(2, Game.save.GetLevel());
        Assert.True(Game.UI.WinPanel.activeSelf);
        Assert.False(RewardedVideoManager.instance.ShowAdButton.activeSelf);
        Transform camera = Find<GameCamera>().transform;
        Vector3 frozen = camera.position;
        Host.Frames(10);
        // Once the level is won, the camera is expected to stay still.
        Assert.Equal(frozen, camera.position);

        Click(Game.UI.BonusLevelUi.ContinueButton);
        Host.Frame();
        // Continue is expected to show one interstitial and load level 2 with seven platforms.
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
        Assert.Equal("LEVEL 2", TextOf(Game.UI.LevelText));
        Assert.Equal(7, Object.FindObjectsOfType<PlatformBody>().Length);

        Assert.Equal(GameManager.GameState.Win, Play());
        Assert.True(RewardedVideoManager.instance.ShowAdButton.activeSelf);
        Assert.True(RewardedVideoManager.instance.skipButton.activeSelf);
        Assert.Equal(0, Game.save.GetVideoCounter());
    }

    [Fact]
    public void WinningLevelFiveOnIPhoneAsksForReview()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        // Saved level 5 on iPhone; the win is expected to add one review request.
        PlayerPrefs.SetInt("level", 5);
        int requests = LorriTro.RateInsideAppiOS.Requests;
        Launch();
        Assert.Equal(GameManager.GameState.Win, Play());
        Assert.Equal(requests + 1, LorriTro.RateInsideAppiOS.Requests);
    }
}

public class PlayRuleTests : PlayTest
{
    [Fact]
    public void LandingPicksSmallestReachingZoneElseDefaultAndScoresLevelTimesMultiplier()
    {
        PlayerPrefs.SetInt("level", 3);
        // At level 3, points are level × multiplier: 15, 9, 6 and 3 mean multipliers 5, 3, 2 and
        // 1. The ball is placed at each x offset before the tap, so the first landing lands in the
        // matching zone.
        var cases = new[] { (0.1f, 15), (0.4f, 9), (0.8f, 6), (1.3f, 3) };
        foreach (var (offset, points) in cases)
        {
            Launch();
            Game.CurrentPlayer.Body.transform.position = new Vector3(offset, 0.6f, -0.3f);
            int score = Game.Score.CurrentScore;
            Tap();
            Assert.True(Land());
            Assert.Equal(points, Game.Score.CurrentScore - score);
        }
    }

    [Fact]
    public void OnlyAScoreAboveTheBestIsSavedAndMarked()
    {
        // With a best of 5, reaching exactly 5 is not a new best. Adding 1 makes 6, which is saved
        // and marked, and adding 0 clears the mark. An area type with no multiplier gives 1.
        PlayerPrefs.SetInt("score_best", 5);
        Launch();
        ScoreManager score = Game.Score;
        score.AddScore(5);
        Assert.False(score.IsBest);
        score.AddScore(1);
        Assert.True(score.IsBest);
        Assert.Equal(6, Game.save.GetBestScore());
        score.AddScore(0);
        Assert.False(score.IsBest);
        Assert.Equal(1, score.GetMultiplier((PlatformArea.AreaType)9));
    }

    [Fact]
    public void VideoCounterReturnsFiveAndStoresZero()
    {
        // From 3 the counter returns 4 and stores it, then returns 5 and stores 0, then returns 1.
        PlayerPrefs.SetInt("rewarded_video_counter", 3);
        Launch();
        Assert.Equal(4, Game.save.IncreaseVideoCounter());
        Assert.Equal(4, Game.save.GetVideoCounter());
        Assert.Equal(5, Game.save.IncreaseVideoCounter());
        Assert.Equal(0, Game.save.GetVideoCounter());
        Assert.Equal(1, Game.save.IncreaseVideoCounter());
    }

    [Fact]
    public void LevelFallsBelowMarginAndCompletesAtLastPlatform()
    {
        Launch();
        Level level = Game.level;
        float last = Object.FindObjectsOfType<PlatformBody>().Max(p => p.transform.position.z);
        // IsFall is true only strictly below -FallMargin. IsComplete holds at the last platform's
        // z and not 0.01 before it.
        Assert.False(level.IsFall(new Vector3(0, -level.FallMargin, 0)));
        Assert.True(level.IsFall(new Vector3(0, -level.FallMargin - 0.01f, 0)));
        Assert.False(level.IsComplete(new Vector3(0, 0, last - 0.01f)));
        Assert.True(level.IsComplete(new Vector3(0, 0, last)));
    }

    [Fact]
    public void HapticButtonSavesChoiceAndLandingsFollowIt()
    {
        Launch();
        // Turning haptics off is saved and read by the next launch, so a landing triggers none.
        // Turning them back on saves 1 and landings trigger again.
        Click(Game.UI.TitlePanel.GetComponent<PopUps>().CloseButton);
        Click(Find<SettingUI>().hapticImage.gameObject);
        Launch();
        Assert.False(SettingUI.isHapticOn);
        Tap();
        Assert.True(Land());
        Assert.Empty(iOSHapticFeedback.Instance.Triggered);

        Launch();
        Click(Find<SettingUI>().hapticImage.gameObject);
        Assert.Equal(1, PlayerPrefs.GetInt("settings.Haptic", 0));
        Tap();
        Assert.True(Land());
        Assert.NotEmpty(iOSHapticFeedback.Instance.Triggered);
    }
}
