using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh launch: a fresh PlayerPrefs file, the game's static fields as at the
/// program's start, and the host set as the example sets it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly WorldClockServer Clock = new WorldClockServer();
    private readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected GameTest()
    {
        ResetStatics();
        Host.Reset(prefs);
        Application.platform = RuntimePlatform.Android;
        Application.isEditor = false;
        IronSource.SetPlacementReward("Revive", "Revive", 1);
        IronSource.SetPlacementReward("Rent_skin", "Skin_time", 1);
        IronSource.SetPlacementReward("Restart_bonuslevel", "Bonus_level", 1);
        IronSource.SetPlacementReward("Donation_video", "Gems", 50);
        Host.RegisterScene(MainScene.NAME, () => MainScene.Build(Clock.Url));
    }

    /// <summary>
    /// The game's static fields as at the program's start.
    /// </summary>
    protected static void ResetStatics()
    {
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
            type.TypeInitializer?.Invoke(null, null);
        }
    }

    public void Dispose()
    {
        Clock.Dispose();
        File.Delete(prefs);
    }

    protected static GameManager Game => UnityEngine.Object.FindObjectOfType<GameManager>();

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// Loads the main scene and runs frames until the date has come from the world clock.
    /// </summary>
    protected static void Launch()
    {
        SceneManager.LoadScene(MainScene.NAME);
        Host.Frame();
        for (int i = 0; i < 500 && !DailyRewardManager.IsDataLoaded(); i++)
        {
            Host.Frame();
            Thread.Sleep(5);
        }
        Host.Frame();
    }

    /// <summary>
    /// Runs frames until the condition holds; false if it never did within the frames given.
    /// </summary>
    protected static bool RunUntil(Func<bool> condition, int frames = 3000)
    {
        for (int i = 0; i < frames && !condition(); i++)
        {
            Host.Frame();
        }
        return condition();
    }

    protected static void Tap()
    {
        Vector2 point = new Vector2(Screen.width / 2f, Screen.height / 3f);
        Host.SetMouse(true, point);
        Host.Frame();
        Host.SetMouse(false, point);
        Host.Frame();
    }

    /// <summary>
    /// Taps to start and lets the ball fly straight until the level ends.
    /// </summary>
    protected static GameManager.GameState Play()
    {
        Tap();
        RunUntil(() => Game.CurrentGameState != GameManager.GameState.Gameplay);
        return Game.CurrentGameState;
    }

    protected static void Click(GameObject button)
    {
        Host.Click(button.GetComponent<Button>());
    }

    protected static string TextOf(Component component)
    {
        return component.GetComponent<Text>().text;
    }
}
