/*
 * Integration tests that start the game, drive it with clicks, taps and stepped frames, and check
 * the result. They cover the title screen on a fresh launch, the share, rate and store buttons,
 * visual effects during and after play, and the menu commands on the shop, save and daily-reward
 * managers. Link tests swap Console.Out for a StringWriter so the printed output can be matched
 * with a regex. Every test launches the game first, except the arena test, which builds its own
 * GameObject.
 */
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void TitleShowsSavedLevelBestScoreCrystalsAndColouredPlatforms()
    {
        Launch();

        Assert.Equal(GameManager.GameState.Title, Game.CurrentGameState);
        Assert.Equal("LEVEL 1", TextOf(Game.UI.LevelText));
        Assert.Equal("BEST 0", TextOf(Game.UI.BestScoreText));
        Assert.Equal("0", TextOf(Find<CollectorText>()));
        LevelColors colors = Find<LevelColors>();
        // Index 0 of both colour tables is expected on level 1, so the camera background and the
        // platform's perfect area use the first entries.
        Assert.Equal(colors.BackgroundColors[0], colors.MainCamera.backgroundColor);
        Platform platform = Find<Platform>();
        Assert.Equal(colors.PlatformColors[0].Perfect, platform.PerfectArea.material.color);
        // Level 1 is expected to build six platform bodies; WinAndNextLevelTests expects seven on
        // level 2.
        Assert.Equal(6, Object.FindObjectsOfType<PlatformBody>().Length);
        Assert.True(DailyRewardManager.IsDataLoaded());
    }
}

public class LinkTests : GameTest
{
    /// <summary>
    /// Runs the action with Console.Out pointed at a StringWriter and returns everything it
    /// printed. The finally block puts the previous writer back even when the action throws, so
    /// output after this call is no longer captured.
    /// </summary>
    private static string Output(System.Action action)
    {
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter output = new System.IO.StringWriter();
        System.Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// xUnit creates a new instance for each fact, so every test in this class starts from a fresh
    /// launch with the title popup already closed.
    /// </summary>
    public LinkTests()
    {
        Launch();
        Click(Find<PopUps>().CloseButton);
    }

    [Fact]
    public void ShareSendsTheTitleAndStoreLinkToTheShareSheet()
    {
        string shared = Output(() => Click(Find<ButtonShare>().gameObject));

        // Expects "Share: " followed by non-space text, then a space and an https link.
        Assert.Matches(@"Share: \S.* https://\S+", shared);
    }

    [Fact]
    public void RateAsksForTheReviewDialogAndTheTestButtonShowsTheResult()
    {
        // The platform is set to iPhone before the click, and the test then expects exactly one
        // request counted on the iOS rate helper.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Click(Find<DisplayRatePopUp>().gameObject);
        Assert.Equal(1, LorriTro.RateInsideAppiOS.Requests);

        Click(Find<RateTest>().gameObject);
        Assert.Equal("Result: True", TextOf(Find<RateTest>().InfoText));
    }

    [Fact]
    public void StoreButtonOpensTheMarketPageOffIPhone()
    {
        // The platform is left unchanged here, and the store button is expected to print an
        // OpenURL with a market details link and an id.
        Assert.Matches(@"OpenURL: market://details\?id=\S+", Output(() => Click(Find<StoreProduct>().gameObject)));
    }
}

public class EffectTests : GameTest
{
    [Fact]
    public void PlayDrivesFieldOfViewParticlesRollingCrystalsPainterAndSlowMotion()
    {
        Launch();
        Camera camera = Find<LevelColors>().MainCamera;
        Transform crystal = Find<Collectable>().transform;
        Quaternion crystalRotation = crystal.rotation;
        Tap();
        // These maxima are updated on every frame of the run because the field of view and the
        // emission rate change while playing. RunUntil stops once the state leaves Gameplay.
        float widest = 0, mostParticles = 0;
        RunUntil(() =>
        {
            widest = Mathf.Max(widest, camera.fieldOfView);
            mostParticles = Mathf.Max(mostParticles, Find<SpeedFX>().GetComponent<ParticleSystem>().emission.rateOverTime.constant);
            return Game.CurrentGameState != GameManager.GameState.Gameplay;
        });

        // The widest field of view must rise above 60.5 but stay at or below 80.
        Assert.InRange(widest, 60.5f, 80f);
        Assert.True(mostParticles > 0);
        Assert.NotEqual(crystalRotation, crystal.rotation);
        ColorPainter painter = Find<ColorPainter>();
        Assert.Equal(painter.color, painter.GetComponentInChildren<MeshRenderer>().material.color);
        // After gameplay ends, the time scale is expected to be slowed to 0.35.
        Assert.Equal(0.35f, Time.timeScale);

        Rigidbody body = Game.CurrentPlayer.Body.Rigidbody;
        // Sets a speed of 50 along z; after one frame the speed is expected to be cut to 20,
        // within a 0.01 tolerance.
        body.velocity = new Vector3(0, 0, 50);
        Host.Frame();
        Assert.InRange(body.velocity.magnitude, 0f, 20.01f);
    }

    [Fact]
    public void ShopLabelFollowsTheShopBallAndTheOfferSlidesIn()
    {
        Launch();
        Find<PopUps>().ShowShop();
        Host.Frames(30);
        PopUpShop shop = Find<PopUpShop>();
        // With the index at 8, pressing right moves to the next skin, whose label is then expected
        // to move over 60 frames.
        shop.currentSkin = 8;
        shop.OnRightPressed();
        RectTransform label = Find<Shop9BallScreen>().GetComponent<RectTransform>();
        Vector2 start = label.anchoredPosition;
        Host.Frames(60);
        Assert.NotEqual(start, label.anchoredPosition);

        Find<PopUps>().ClosePopUps();
        TryNewSkin.instance.ShowPopUP();
        RectTransform offer = Find<AnimatedPopUp>().GetComponent<RectTransform>();
        // The offer's x is read before it animates, and after 30 frames it must be larger, so it
        // slides in along +x.
        float closed = offer.anchoredPosition.x;
        Host.Frames(30);
        Assert.True(offer.anchoredPosition.x > closed);
    }
}

public class EditorCommandTests : GameTest
{
    [Fact]
    public void MenuCommandsAddAndClearCrystalsSetTheLevelAndMoveTheDailyReward()
    {
        Launch();
        ShopManager shop = ShopManager.instance;
        shop.Add1();
        shop.Add10();
        shop.Add100();
        shop.Add1k();
        // 1 + 10 + 100 + 1000 gives 1111 saved crystals; Add10K then brings the collector to
        // 11111.
        Assert.Equal(1111, Game.save.GetCollected());
        shop.Add10K();
        Assert.Equal(11111, Game.CurrentPlayer.Collector.collected);
        shop.ClearMone();
        Assert.Equal(0, Game.save.GetCollected());
        shop.SetSkinBuy(3);
        shop.ClearShop();
        Assert.False(shop.IsSkinBuyed(3));

        // SetLevel called with no argument is expected to store level 25.
        Game.save.SetLevel();
        Assert.Equal(25, Game.save.GetLevel());

        DailyRewardManager daily = Find<DailyRewardManager>();
        // The reward is taken first so the test can show that AddDay moves to day 1 and clears the
        // taken flag; ResetCurrentDay is then expected to clear it again.
        DailyRewardManager.TakeReward();
        daily.AddDay();
        Assert.Equal(1, DailyRewardManager.GetCurrentDay());
        Assert.False(DailyRewardManager.IsRewardTaken());
        DailyRewardManager.TakeReward();
        daily.ResetCurrentDay();
        Assert.False(DailyRewardManager.IsRewardTaken());

        // Debug is expected to activate the bonus level UI object.
        Game.UI.BonusLevelUi.Debug();
        Assert.True(Game.UI.BonusLevelUi.gameObject.activeSelf);
    }

    [Fact]
    public void ArenaRadiusIsHalfTheSourceScale()
    {
        Arena arena = new GameObject("Arena").AddComponent<Arena>();
        arena.RadiusSource = arena.transform;
        // An x scale of 10 gives a radius of 5.
        arena.transform.localScale = new Vector3(10, 1, 1);
        Assert.Equal(5f, arena.GetRadius());
    }
}
