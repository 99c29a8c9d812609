using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game: sets the host, starts the world clock stand-in, loads the main
/// scene and runs its frames, feeds a player's touch, and prints what the game does.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Progress is kept here, so a second run starts where the first left off.
        Host.Reset(Path.Combine(Environment.CurrentDirectory, "player.prefs"));
        Application.platform = RuntimePlatform.Android;
        Application.isEditor = false;
        Screen.width = 1080;
        Screen.height = 1920;

        using WorldClockServer clock = new WorldClockServer();
        // The ad network's dashboard: the reward of each placement.
        IronSource.SetPlacementReward("Revive", "Revive", 1);
        IronSource.SetPlacementReward("Rent_skin", "Skin_time", 1);
        IronSource.SetPlacementReward("Restart_bonuslevel", "Bonus_level", 1);
        IronSource.SetPlacementReward("Donation_video", "Gems", 50);
        Host.RegisterScene(MainScene.NAME, () => MainScene.Build(clock.Url));
        SceneManager.LoadScene(MainScene.NAME);
        Host.Frame();

        GameManager game = UnityEngine.Object.FindObjectOfType<GameManager>();
        game.CurrentPlayer.Collector.onCollected.AddListener(scaleUp =>
            Console.WriteLine("crystals: " + game.CurrentPlayer.Collector.collected));
        int lastScore = game.Score.CurrentScore;
        game.Score.onChanged.AddListener(() =>
        {
            int added = game.Score.CurrentScore - lastScore;
            lastScore = game.Score.CurrentScore;
            foreach (PlatformArea.AreaType zone in Enum.GetValues(typeof(PlatformArea.AreaType)))
            {
                if (game.Score.GetMultiplier(zone) * game.Score.BaseScore == added)
                {
                    Console.WriteLine("landing: " + zone + " +" + added + ", score " + lastScore);
                    break;
                }
            }
        });

        // The date comes from the world clock while frames go on.
        for (int i = 0; i < 300 && !DailyRewardManager.IsDataLoaded(); i++)
        {
            Host.Frame();
            Thread.Sleep(10);
        }
        Host.Frame();
        Console.WriteLine("state: " + game.CurrentGameState + ", " + game.UI.LevelText.GetComponent<Text>().text + ", "
            + game.UI.BestScoreText.GetComponent<Text>().text + ", crystals " + game.CurrentPlayer.Collector.collected
            + ", daily reward day " + (DailyRewardManager.GetCurrentDay() + 1)
            + (game.UI.TitlePanel.GetComponent<PopUps>().DailyReward.gameObject.activeSelf ? " (popup open)" : ""));

        // A tap starts the level; the finger then drags toward the next platform.
        Vector2 finger = new Vector2(Screen.width / 2f, Screen.height / 3f);
        Host.SetMouse(true, finger);
        GameManager.GameState state = game.CurrentGameState;
        for (int frame = 0; frame < 60 * 90; frame++)
        {
            Host.SetMouse(true, new Vector2(finger.x + Steer(game) * Screen.width * 0.2f, finger.y));
            Host.Frame();
            if (state != game.CurrentGameState)
            {
                state = game.CurrentGameState;
                Console.WriteLine("state: " + state);
                if (state == GameManager.GameState.Win || state == GameManager.GameState.Fail)
                {
                    break;
                }
            }
        }
        Host.SetMouse(false, finger);
        Host.Frames(60);
        Console.WriteLine("state: " + game.CurrentGameState + ", saved level " + game.save.GetLevel()
            + ", best score " + game.save.GetBestScore() + ", crystals " + game.save.GetCollected());
        Host.Quit();
    }

    /// <summary>
    /// How far to drag, from -1 to 1: toward the next platform's x.
    /// </summary>
    private static float Steer(GameManager game)
    {
        Vector3 ball = game.CurrentPlayer.Body.transform.position;
        float nextZ = float.MaxValue;
        float nextX = ball.x;
        foreach (PlatformBody platform in UnityEngine.Object.FindObjectsOfType<PlatformBody>())
        {
            Vector3 p = platform.transform.position;
            if (p.z > ball.z + 1 && p.z < nextZ)
            {
                nextZ = p.z;
                nextX = p.x;
            }
        }
        return Mathf.Clamp((nextX - ball.x) / 2f, -1f, 1f);
    }
}
