/*
 * Builds the main scene entirely in code and returns nothing; the objects are reached later
 * through the component references wired here. The cameras, the ball, the level, one manager
 * object and a canvas with title, HUD, fail and win panels are created in turn under one root, and
 * each component's fields and click listeners are set before anything is activated. The Node, UI,
 * Label, Picture and Press helpers at the end create every object. timeUrl is used only as the
 * daily reward manager's time source. The last steps hide the panels that start closed and then
 * activate the root.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The main scene as the scene file holds it: every object, its inspector values, references and
/// listeners. It is built under an inactive root and then activated, as a loaded scene is.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Used as the root object's name.
    /// </summary>
    public const string NAME = "Main";

    public static void Build(string timeUrl)
    {
        GameObject root = new GameObject(NAME);
        // The root goes inactive before any child exists, so no component added below gets Awake
        // or OnEnable while its fields are still unset; activating it at the end releases them all
        // at once.
        root.SetActive(false);
        Transform r = root.transform;

        // Prefabs: blank placeholders kept under an inactive holder.
        Transform prefabs = Node("Prefabs", r).transform;
        // Only the holder is inactive, not the templates under it, so the templates never run
        // themselves, while copies made by Instantiate (as Level does) come out active.
        prefabs.gameObject.SetActive(false);
        GameObject impactFX = Node("ImpactFX", prefabs);
        // Add puts the renderer child at its parent's world position, so it sits at the effect's
        // own origin.
        Add<MeshRenderer>("Mesh", impactFX.transform);
        impactFX.AddComponent<ColorPainter>();
        Platform platform = BuildPlatform(prefabs);
        GameObject crystalObject = Node("Crystal", prefabs);
        // A trigger, so the ball passes through a crystal instead of bouncing off it.
        crystalObject.AddComponent<SphereCollider>().isTrigger = true;
        Collectable crystal = crystalObject.AddComponent<Collectable>();
        crystal.gameObject.AddComponent<MeshRenderer>();
        crystal.gameObject.AddComponent<Rolling>().RotationSpeed = 2;
        crystal.CollectFX = Node("CrystalPop", prefabs);
        // Ten skins, the same count as the shop's costs, names, SkinRotation flags and preview
        // balls; index i means the same skin in each of them.
        GameObject[] skins = new GameObject[10];
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i] = Node("Skin" + i, prefabs);
            skins[i].AddComponent<MeshRenderer>();
            skins[i].AddComponent<TrailRenderer>().startWidth = 0.5f;
        }

        // Cameras.
        Camera mainCam = Node("MainCamera", r, new Vector3(0, 6, -8)).AddComponent<Camera>();
        // The main camera sits 6 up and 8 back from the origin, pitched 30 degrees down toward
        // where the first platform is built.
        mainCam.transform.rotation = Quaternion.Euler(30, 0, 0);
        Camera previewCam = Node("PreviewCamera", r, new Vector3(300, 0, -3)).AddComponent<Camera>();
        // Kept far away at x = 300 so nothing it frames shows in the main view; it starts
        // inactive.
        previewCam.gameObject.SetActive(false);
        // Node sets world positions, so this point is (300, 0, 0), three units straight ahead of
        // the preview camera at z = -3.
        Transform previewBallPos = Node("PreviewBallPos", previewCam.transform, new Vector3(300, 0, 0)).transform;

        // The ball.
        GameObject playerObject = Node("Player", r);
        Player player = playerObject.AddComponent<Player>();
        PlayerMotor motor = playerObject.AddComponent<PlayerMotor>();
        motor.DirectionSpeed = 6;
        motor.ForwardDirectionDependence = 0.3f;
        // Both bonus-level borders are 1.5, which is wider than the bonus level's zero x offset,
        // so a straight run stays inside them.
        motor.BonusLevelBorders = motor.BonusLevelBorders2 = 1.5f;
        // The body rides 0.6 above the player root, which stands at the world origin.
        GameObject body = Node("Body", playerObject.transform, new Vector3(0, 0.6f, 0));
        body.AddComponent<SphereCollider>();
        player.Body = body.AddComponent<PlayerBody>();
        player.Body.FallImpulse = 2;
        // No Rigidbody is added in this method, so this line and the two velocity targets below
        // rely on one being on the body once PlayerBody is added.
        player.Body.GetComponent<Rigidbody>().useGravity = false;
        player.Collector = body.AddComponent<Collector>();
        body.AddComponent<VelocityLimit>().MaxVelocity = 20;
        // The skin holder starts at the body's world position, (0, 0.6, 0); SkinManager later
        // spawns skins on this same transform.
        Squasher squasher = Node("Skin", body.transform, body.transform.position).AddComponent<Squasher>();
        squasher.TargetPlayer = player;
        squasher.RotationModificator = 30;
        SpeedFX speedFX = Node("SpeedFX", body.transform).AddComponent<SpeedFX>();
        speedFX.gameObject.AddComponent<ParticleSystem>();
        // SpeedFX and SpeedFOV read the same body Rigidbody, so the particles and the field of
        // view react to one speed.
        speedFX.VelocityTarget = body.GetComponent<Rigidbody>();
        speedFX.SpeedThreshold = 8;
        speedFX.RateFactor = 10;

        GameCamera gameCamera = mainCam.gameObject.AddComponent<GameCamera>();
        // GameCamera follows the body, not the player root, because the body is the part that
        // moves and falls.
        gameCamera.TargetToFollow = body.transform;
        gameCamera.BonusOffset = new Vector3(0, 8, -6);
        gameCamera.BonusRotation = new Vector3(45, 0, 0);
        SpeedFOV speedFOV = mainCam.gameObject.AddComponent<SpeedFOV>();
        speedFOV.CameraWithDefaultFOV = mainCam;
        speedFOV.VelocityTarget = speedFX.VelocityTarget;
        speedFOV.MaximumFov = 80;
        speedFOV.VelocityToFOVModificator = 0.05f;

        // The level.
        Level level = Node("Level", r).AddComponent<Level>();
        level.PlatformPrefab = platform;
        level.CollectablePrefab = crystal;
        level.Player = player;
        level.ForwardSpeed = 5;
        // Platform i is placed at z = 10.08 × i from the level's origin; for example the fifth
        // platform (i = 4) sits at z = 40.32.
        level.PlatformDistance = 10.08f;
        // Level.AddPlatform moves this zone onto each new platform, so after a build it rests on
        // the last one; its box is centred 3 units before that platform, 10 wide and 1 deep.
        level.FinishZone = Node("SlowMotionZone", level.transform).AddComponent<SlowMotion>();
        BoxCollider zone = level.FinishZone.gameObject.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.center = new Vector3(0, 2, -3);
        zone.size = new Vector3(10, 10, 1);
        level.FinishZone.onCollide.AddListener(level.FinishZone.SetSlowMo);

        // Managers, in the order their Awake and Start must run.
        GameObject managers = Node("GameManager", r);
        managers.tag = "GameManager";
        LevelColors colors = managers.AddComponent<LevelColors>();
        colors.MainCamera = mainCam;
        colors.PrevewCamera = previewCam;
        // Three background colours and three palettes; LevelColors picks entry (level − 1) mod 3,
        // so level 4 repeats level 1 and level 5 takes the second colours.
        colors.BackgroundColors = new[] { new Color(0.55f, 0.8f, 0.95f), new Color(0.95f, 0.7f, 0.55f), new Color(0.7f, 0.6f, 0.9f) };
        colors.PlatformColors = new[]
        {
            Palette(new Color(0.3f, 0.4f, 0.8f)), Palette(new Color(0.8f, 0.35f, 0.3f)), Palette(new Color(0.35f, 0.7f, 0.4f)),
        };
        SaveData save = managers.AddComponent<SaveData>();
        ScoreManager score = managers.AddComponent<ScoreManager>();
        // The multipliers follow the AreaType order Normal, Good, Perfect, SuperPerfect that
        // BuildPlatform assigns to the zones as 0 to 3.
        score.NormalMultiplier = 1;
        score.GoodMultiplier = 2;
        score.PerfectMultiplier = 3;
        score.SuperPerfectMultiplier = 5;
        ShopManager shop = managers.AddComponent<ShopManager>();
        shop.player = player;
        // Skin 9 costs 10000, matching the "10K" label the shop puts over that ball.
        shop.costs = new[] { 0, 100, 200, 300, 400, 500, 750, 1000, 1500, 10000 };
        shop.names = new[] { "Classic", "Tennis", "Bowling", "Eye", "Disco", "Planet", "Donut", "Skull", "Gold", "Diamond" };
        SkinManager skinManager = managers.AddComponent<SkinManager>();
        skinManager.PlayerSkins = skins;
        // Of the ten skins, indices 2, 4, 6 and 9 are the ones with rotation set.
        skinManager.SkinRotation = new[] { false, false, true, false, true, false, true, false, false, true };
        skinManager.PlayerSkinSpawnTransform = squasher.transform;
        skinManager.ReplaceSkin = true;
        IAPManager iap = managers.AddComponent<IAPManager>();
        IAPListener iapListener = managers.AddComponent<IAPListener>();
        // Purchase results reach IAPManager only through these two listener events.
        iapListener.onPurchaseComplete.AddListener(iap.OnPurchaseComplete);
        iapListener.onPurchaseFailed.AddListener(iap.OnPurchaseFailed);
        DailyRewardManager daily = managers.AddComponent<DailyRewardManager>();
        // MaxDay 7 matches the seven day slots and seven rewards built in BuildDailyReward.
        daily.StartManually = true;
        daily.TimeUrl = timeUrl;
        daily.MaxDay = 7;
        GameManager game = managers.AddComponent<GameManager>();
        game.CurrentPlayer = player;
        game.level = level;
        game.save = save;
        game.Score = score;
        game.ImpactFXPrefab = impactFX;
        GameInput input = managers.AddComponent<GameInput>();
        input.ControlledPlayer = player;
        input.ScreenSideDirection = 0.2f;
        input.inputType = GameInput.InputType.ByScreen;
        // GameInput drives the same player the GameManager holds, and the manager keeps a
        // reference to the input.
        game.Input = input;

        // The canvas.
        Canvas canvas = UI("Canvas", r).AddComponent<Canvas>();
        Transform c = canvas.transform;
        Canvas videoCanvas = UI("RewardedVideoCanvas", r).AddComponent<Canvas>();
        // The rewarded video canvas starts hidden; only the main canvas is visible at first.
        videoCanvas.gameObject.SetActive(false);
        FloatingJoystick joystick = UI("Joystick", c).AddComponent<FloatingJoystick>();
        // The joystick background is 200 by 200, and its handle is a child of the background so
        // the two move together.
        joystick.background = UI("Background", joystick.transform).GetComponent<RectTransform>();
        joystick.background.sizeDelta = new Vector2(200, 200);
        joystick.handle = UI("Handle", joystick.background).GetComponent<RectTransform>();
        input.Joystick = joystick;

        GameUI ui = UI("GameUI", c).AddComponent<GameUI>();
        game.UI = ui;
        Transform u = ui.transform;
        ui.BestScoreText = Label("BestScore", u, "BEST _text_").gameObject.AddComponent<DefaultText>();
        CollectorText crystals = Label("Crystals", u, "0").gameObject.AddComponent<CollectorText>();
        crystals.gameObject.AddComponent<ScaleEffect>();
        crystals.Target = player.Collector;
        crystals.text = crystals.GetComponent<Text>();
        // This icon is also handed to the daily reward popup as its main gem.
        crystals.cristallIcon = Picture("CrystalIcon", u);
        crystals.cristallIcon.rectTransform.anchoredPosition = new Vector2(500, 900);
        crystals.camc = mainCam;

        // Title.
        ui.TitlePanel = UI("Title", u);
        Transform t = ui.TitlePanel.transform;
        PopUps popUps = ui.TitlePanel.AddComponent<PopUps>();
        popUps.MainCam = mainCam;
        // The title screen holds the level label, the shop and daily buttons and the settings, so
        // hiding it hides them all.
        popUps.TittleSceen = UI("TitleScreen", t);
        ui.LevelText = Label("Level", popUps.TittleSceen.transform, "LEVEL _text_").gameObject.AddComponent<DefaultText>();
        popUps.MainMenuPlay = Label("TapToPlay", t, "TAP TO PLAY").gameObject;
        popUps.BackGround = Picture("PopUpBackground", t).gameObject;
        popUps.OverLay = UI("OverLay", t);
        popUps.CloseButton = Press("Close", t, popUps.ClosePopUps).gameObject;
        Press("ShopButton", popUps.TittleSceen.transform, popUps.ShowShop);
        Press("DailyRewardButton", popUps.TittleSceen.transform, popUps.ShowDailyReward);
        // The day number passed by the event is ignored; each reward event just opens the popup in
        // its first-time form.
        daily.AddRewardEvent.AddListener(day => popUps.ShowDailyRewardFirstTime());
        BuildSettings(popUps.TittleSceen.transform);

        // The try-a-skin offer on the title: a sliding popup.
        TryNewSkin tryNewSkin = managers.AddComponent<TryNewSkin>();
        tryNewSkin.IngameBallPos = previewBallPos;
        Image offerFrame = Picture("SkinOffer", t);
        AnimatedPopUp slide = offerFrame.gameObject.AddComponent<AnimatedPopUp>();
        slide.ClosetState = -1080;
        // The offer starts 1080 to the left, the same as its ClosetState, so it first appears
        // fully closed.
        offerFrame.rectTransform.anchoredPosition = new Vector2(-1080, 0);
        slide.Speed = 4000;
        tryNewSkin.popUp = Picture("SkinOfferPopUp", offerFrame.transform);
        // Listeners run in the order given, so each press runs the TryNewSkin handler first and
        // then hides the offer frame.
        Press("Try", offerFrame.transform, tryNewSkin.OnTryNewSkinPressed, () => offerFrame.gameObject.SetActive(false));
        Press("Close", offerFrame.transform, tryNewSkin.OnClosePressed, () => offerFrame.gameObject.SetActive(false));
        offerFrame.gameObject.SetActive(false);

        PopUpDailyReward dailyPopUp = BuildDailyReward(t, popUps, player, previewCam, previewBallPos, crystals.cristallIcon);
        popUps.DailyReward = dailyPopUp;
        // The shop stage lives far away at x = −500, away from both the play area and the preview
        // camera.
        ShopCamera shopCamera = BuildShopStage(r);
        popUps.ShopCam = shopCamera.GetComponent<Camera>();
        popUps.Shop = BuildShop(t, shopCamera);

        // In-game HUD.
        ui.InGameHUD = UI("HUD", u);
        Transform h = ui.InGameHUD.transform;
        ScoreText scoreText = Label("Score", h, "0").gameObject.AddComponent<ScoreText>();
        scoreText.BestMark = Label("BestMark", h, "BEST!").gameObject;
        ui.LevelProgress = UI("Progress", h).AddComponent<LevelProgress>();
        ui.LevelProgress.Fill = Picture("Fill", ui.LevelProgress.transform);
        ui.areaFX = UI("AreaFX", h).AddComponent<AreaFX>();
        // AreaFX.Show picks Effects[(int)areaType], so this array must follow the AreaType values
        // 0 to 3 in the same order as the zones array below.
        ui.areaFX.Effects = new AreaTypedEffect[4];
        string[] zones = { "Normal", "Good", "Perfect", "SuperPerfect" };
        for (int i = 0; i < zones.Length; i++)
        {
            ui.areaFX.Effects[i] = Label(zones[i], ui.areaFX.transform, "").gameObject.AddComponent<AreaTypedEffect>();
            // Each effect carries two texts with the _s_ and _m_ markers; for Good they are "GOOD
            // +_s_" and "GOOD x_m_".
            ui.areaFX.Effects[i].TextVariants = new[] { zones[i].ToUpper() + " +_s_", zones[i].ToUpper() + " x_m_" };
            ui.areaFX.Effects[i].gameObject.AddComponent<ScaleEffect>();
            // Scale zero keeps each popup invisible until its ScaleEffect shows it.
            ui.areaFX.Effects[i].transform.localScale = Vector3.zero;
        }

        // Fail.
        RewardedVideoManager video = managers.AddComponent<RewardedVideoManager>();
        video.GameManager = game;
        video.MainCanvas = canvas;
        video.RewardedVideoBg = videoCanvas;
        ui.FailPanel = UI("Fail", u);
        Transform f = ui.FailPanel.transform;
        ReviveButton revive = Press("Revive", f).gameObject.AddComponent<ReviveButton>();
        revive.GetComponent<Button>().onClick.AddListener(revive.OnRevivePressed);
        video.reviveButton = revive.gameObject;
        video.restartButton = Press("Restart", f).gameObject;
        // Both the Restart and the No Thanks buttons reset the score when pressed.
        video.restartButton.AddComponent<RestartButton>().NeedToResetScore = true;
        video.restart2Button = Press("NoThanks", f).gameObject;
        video.restart2Button.AddComponent<RestartButton>().NeedToResetScore = true;
        // Continue revives the player first and only then starts gameplay again.
        video.continueButton = Press("Continue", f, player.Revive, game.StartGameplay).gameObject;
        video.lastScore = Label("LastScore", f, "_text_").gameObject;
        ui.LastScoreText = video.lastScore.AddComponent<DefaultText>();
        // Best score on the fail screen reuses the title's BestScore label rather than a label of
        // its own.
        video.bestScore = ui.BestScoreText.gameObject;

        // Win.
        ui.WinPanel = UI("Win", u);
        Transform w = ui.WinPanel.transform;
        BonusLevelUI bonus = BuildBonusUI(w, game);
        ui.BonusLevelUi = bonus;
        bonus.ContinueButton = Press("Continue", w).gameObject;
        // Continue and Skip on the win panel both carry a RestartButton with showAD set.
        bonus.ContinueButton.AddComponent<RestartButton>().showAD = true;
        // One button object is shared: the video manager and the bonus UI both point at this Skip
        // button.
        video.skipButton = bonus.skipButton = Press("Skip", w).gameObject;
        bonus.skipButton.AddComponent<RestartButton>().showAD = true;
        video.ShowAdButton = Press("BonusForVideo", w, bonus.OnPlayBonusAgainPressed).gameObject;
        video.playButton = Press("PlayBonus", w, game.RestartScene).gameObject;

        // The end offer of the tried skin.
        tryNewSkin.UIToShow = Picture("EndOffer", w).gameObject;
        Transform e = tryNewSkin.UIToShow.transform;
        tryNewSkin.EndLevelpopUp = Picture("EndOfferPopUp", e);
        Text buy = Label("Buy", e, "buy");
        // Buy is built from a Text with a Button added, not through Press, so its target graphic
        // is the text and it has no Image.
        tryNewSkin.BuyButton = buy.gameObject.AddComponent<Button>();
        tryNewSkin.BuyButton.targetGraphic = buy;
        tryNewSkin.BuyButton.onClick.AddListener(tryNewSkin.TryToBuy);
        Press("Rent", e, tryNewSkin.TryToRent);
        Press("Close", e, tryNewSkin.OnClosePressed, () => tryNewSkin.UIToShow.SetActive(false));
        tryNewSkin.UIToShow.SetActive(false);

        // Objects inactive when the root activates get no Awake until they are first shown, so the
        // daily popup, the shop and the bonus UI initialise only when opened.
        foreach (GameObject hidden in new[] { ui.InGameHUD, ui.FailPanel, ui.WinPanel, popUps.CloseButton, popUps.BackGround,
            dailyPopUp.gameObject, popUps.Shop.gameObject, video.continueButton, video.ShowAdButton, video.playButton,
            video.skipButton, bonus.gameObject })
        {
            hidden.SetActive(false);
        }
        // Activation runs Awake and OnEnable on every active component; each component's Start
        // follows before its first Update.
        root.SetActive(true);
    }

    private static Platform BuildPlatform(Transform prefabs)
    {
        Platform platform = Node("Platform", prefabs).AddComponent<Platform>();
        BoxCollider box = platform.gameObject.AddComponent<BoxCollider>();
        // The box is 6 by 6 and half a unit thick, centred 0.25 down, so its top face is at y = 0
        // of the platform.
        box.center = new Vector3(0, -0.25f, 0);
        box.size = new Vector3(6, 0.5f, 6);
        float[] radii = { 0, 1, 0.6f, 0.25f };
        Color[] gizmos = { Color.white, Color.green, Color.yellow, Color.red };
        // Zone i gets radius radii[i] and AreaType i: Normal 0, Good 1, Perfect 0.6 and
        // SuperPerfect 0.25, all with the same forward and bounce impulses.
        for (int i = 0; i < radii.Length; i++)
        {
            PlatformArea area = platform.gameObject.AddComponent<PlatformArea>();
            area.Radius = radii[i];
            area.RadiusColor = gizmos[i];
            area.areaType = (PlatformArea.AreaType)i;
            area.ForwardImpulse = 1;
            area.BounceImpulse = 4;
        }
        PlatformBody platformBody = platform.gameObject.AddComponent<PlatformBody>();
        // The perfect ring is a child of the platform, so each copy of a platform gets its own
        // ring.
        platformBody.PerfectEffect = Node("PerfectEffect", platform.transform).AddComponent<RadialEffect>();
        Add<MeshRenderer>("Ring", platformBody.PerfectEffect.transform);
        platformBody.PerfectEffect.AnimTime = 0.5f;
        platformBody.PerfectEffect.ScaleFactor = 2;
        platform.NormalArea = Add<MeshRenderer>("Normal", platform.transform);
        platform.GoodArea = Add<MeshRenderer>("Good", platform.transform);
        platform.PerfectArea = Add<MeshRenderer>("Perfect", platform.transform);
        platform.SuperPerfectArea = Add<MeshRenderer>("SuperPerfect", platform.transform);
        // Set in world space while the template sits at the origin, this is one unit above the
        // platform's top; copies keep that local offset.
        platform.CollectableSpawn = Node("CollectableSpawn", platform.transform, new Vector3(0, 1, 0)).transform;
        return platform;
    }

    private static void BuildSettings(Transform t)
    {
        SettingUI settings = UI("Settings", t).AddComponent<SettingUI>();
        Transform s = settings.transform;
        settings.bgImage = Picture("Background", s);
        settings.bgPos = settings.bgImage.rectTransform;
        settings.bgImage2 = Picture("Background2", s);
        // The settings panel moves between ClosetState 0 and OpenedState 240 at Speed 1200, fading
        // its colour from clear to half-black.
        settings.ClosetState = 0;
        settings.OpenedState = 240;
        settings.Speed = 1200;
        settings.colorChangeSpeed = 0.2f;
        settings.OpenedColor = new Color(0, 0, 0, 0.5f);
        settings.ClosedColor = Color.clear;
        settings.HapticOnColor = Color.white;
        settings.HapticOffColor = Color.gray;
        Press("SettingsButton", s, settings.Swtich);
        // The haptic indicator is the Image Press added to that button, so tinting it recolours
        // the button itself.
        settings.hapticImage = Press("Haptic", settings.bgPos, settings.SwtichHaptic).GetComponent<Image>();
        // These buttons are children of the sliding background, so they move with it when the
        // panel opens.
        Press("Share", settings.bgPos).gameObject.AddComponent<ButtonShare>();
        DisplayRatePopUp rate = Press("Rate", settings.bgPos).gameObject.AddComponent<DisplayRatePopUp>();
        rate.GetComponent<Button>().onClick.AddListener(rate.DisplayRate);
        StoreProduct store = Press("Store", settings.bgPos).gameObject.AddComponent<StoreProduct>();
        store.GetComponent<Button>().onClick.AddListener(store.ShowBangIO);
        RateTest rateTest = Press("RateTest", settings.bgPos).gameObject.AddComponent<RateTest>();
        rateTest.InfoText = Label("Info", rateTest.transform, "");
        rateTest.GetComponent<Button>().onClick.AddListener(rateTest.RateButtonClicked);
    }

    private static PopUpDailyReward BuildDailyReward(Transform t, PopUps popUps, Player player, Camera previewCam,
        Transform previewBallPos, Image mainGem)
    {
        PopUpDailyReward daily = UI("DailyReward", t).AddComponent<PopUpDailyReward>();
        Transform d = daily.transform;
        daily.parent = popUps;
        daily.player = player;
        // Seven rewards, one for each day slot; the last two days give 0 gems.
        daily.rewards = new[] { 5, 10, 20, 40, 80, 0, 0 };
        daily.Collected = new Text[7];
        daily.GemsPos = new Image[7];
        daily.GemsInDay = new Image[7];
        daily.currentDaysArrows = new Image[7];
        daily.DayLabel = new Text[7];
        // Slot i holds day i + 1, with its label, collected mark, gem position, gem image and
        // arrow at index i of each array.
        for (int i = 0; i < 7; i++)
        {
            Transform day = UI("Day" + i, d).transform;
            daily.DayLabel[i] = Label("Label", day, "DAY " + (i + 1));
            daily.Collected[i] = Label("Collected", day, "OK");
            daily.GemsPos[i] = Picture("GemsPos", day);
            daily.GemsInDay[i] = Picture("Gems", day);
            daily.currentDaysArrows[i] = Picture("Arrow", day);
        }
        // Take adds the close event first and then grants the reward.
        daily.RewardButton = Press("Take", d, daily.AddCloseEvent, daily.TakeReward);
        daily.SkinPopUp = Picture("SkinPopUp", d);
        daily.SkinIcon = UI("SkinIcon", daily.SkinPopUp.transform).AddComponent<RawImage>();
        daily.SkinName = Label("SkinName", daily.SkinPopUp.transform, "");
        daily.SkinPopUp.gameObject.SetActive(false);
        daily.skinPreview = previewCam;
        daily.IngameBallPos = previewBallPos;
        daily.pixel = new Texture2D();
        daily.RenderTexture = new RenderTexture();
        daily.gems = new Image[8];
        // Eight gem images are created with their Image disabled, so none shows until enabled.
        for (int i = 0; i < daily.gems.Length; i++)
        {
            daily.gems[i] = Picture("Gem" + i, d);
            daily.gems[i].enabled = false;
        }
        daily.mainGem = mainGem;
        daily.BoxParts = new Image[4];
        for (int i = 0; i < daily.BoxParts.Length; i++)
        {
            daily.BoxParts[i] = Picture("BoxPart" + i, daily.SkinPopUp.transform);
        }
        daily.BoxTopParts = new Sprite();
        daily.BoxBottomParts = new Sprite();
        return daily;
    }

    private static ShopCamera BuildShopStage(Transform r)
    {
        // Everything in the shop stage is placed relative to this point, far from the play area at
        // x = −500.
        Vector3 stage = new Vector3(-500, 0, 0);
        GameObject shopCam = Node("ShopCamera", r, stage + new Vector3(0, 2, 6));
        // The camera stands 6 in front of the stage and 2 up, turned 180 degrees to look back at
        // it and tilted 15 degrees down.
        shopCam.transform.rotation = Quaternion.Euler(15, 180, 0);
        shopCam.AddComponent<Camera>();
        ShopCamera shopCamera = shopCam.AddComponent<ShopCamera>();
        BoxCollider floor = Node("Floor", shopCam.transform, stage).AddComponent<BoxCollider>();
        floor.center = new Vector3(0, -0.5f, 0);
        // The floor is 200 by 200 with its top at the stage's y, so the preview balls land on it.
        floor.size = new Vector3(200, 1, 200);
        shopCamera.basePos = Node("BasePos", shopCam.transform, stage + Vector3.up).transform;
        shopCamera.MoveIn = Node("MoveIn", shopCam.transform, stage + new Vector3(-4, 1, 0)).transform;
        shopCamera.MoveOut = Node("MoveOut", shopCam.transform, stage + new Vector3(4, 1, 0)).transform;
        // MoveIn and MoveOut lie 4 units left and right of the stage, and InactivePos lies 20
        // back, behind the camera and out of its view.
        shopCamera.InactivePos = Node("InactivePos", shopCam.transform, stage + new Vector3(0, 1, 20)).transform;
        shopCamera.Skin9Model = Node("Skin9Model", shopCam.transform, stage + new Vector3(0, 3, 0));
        shopCamera.Items = new ShopBallPreview[10];
        for (int i = 0; i < shopCamera.Items.Length; i++)
        {
            GameObject holder = Node("ShopBall" + i, shopCam.transform, stage);
            GameObject ball = Node("Ball", holder.transform, stage);
            ball.AddComponent<SphereCollider>();
            ball.AddComponent<MeshRenderer>();
            ShopBallPreview preview = ball.AddComponent<ShopBallPreview>();
            preview._rigidbody = ball.AddComponent<Rigidbody>();
            // Each preview ball gets an upward impulse of 3 and a trail renderer.
            preview.impulse = new Vector3(0, 3, 0);
            preview.cam = shopCamera;
            preview.trail = ball.AddComponent<TrailRenderer>();
            shopCamera.Items[i] = preview;
        }
        // Deactivating the camera object also hides the floor and all ten balls, since they are
        // its children.
        shopCam.SetActive(false);
        return shopCamera;
    }

    private static PopUpShop BuildShop(Transform t, ShopCamera shopCamera)
    {
        PopUpShop shop = UI("Shop", t).AddComponent<PopUpShop>();
        Transform s = shop.transform;
        shop.Camera = shopCamera;
        shop.ButtonUse = new Sprite();
        shop.ButtonBuy = new Sprite();
        shop.BuyButton = Press("Buy", s, shop.OnBuyPressed);
        shop.BuyButtonImage = shop.BuyButton.GetComponent<Image>();
        shop.leftButton = Press("Left", s, shop.OnLeftPressed);
        shop.RightButton = Press("Right", s, shop.OnRightPressed);
        shop.normalCost = Label("Cost", s, "");
        shop.skinName = Label("Name", s, "");
        shop.GameObjectDonationCost = Label("DonationCost", s, "$0.99").gameObject;
        shop.IMG = UI("Preview", s).AddComponent<RawImage>();
        shop.IMGSkin9 = UI("PreviewSkin9", s).AddComponent<RawImage>();
        OnShowAndClick donation = UI("DonationVideo", s).AddComponent<OnShowAndClick>();
        shop.DonationVideoButton = donation.GetComponent<RectTransform>();
        donation.gameObject.AddComponent<Image>();
        // The donation button runs OnShowAndClick first and then the shop's donation handler.
        donation.gameObject.AddComponent<Button>().onClick.AddListener(donation.OnClick);
        donation.GetComponent<Button>().onClick.AddListener(shop.OnDonationButtonPressed);
        Label("SkinsCount", s, "").gameObject.AddComponent<SkinsCountText>();
        ScrollablePanel prices = UI("Prices", s).AddComponent<ScrollablePanel>();
        prices.PopUpShop = shop;
        // Ten price items sit under the scrollable panel, one for each skin.
        for (int i = 0; i < 10; i++)
        {
            Label("Price", UI("Item" + i, prices.transform).transform, "");
        }
        Shop9BallScreen label = Label("Skin9Label", s, "10K").gameObject.AddComponent<Shop9BallScreen>();
        label.camFrom = shopCamera.GetComponent<Camera>();
        // The 10K label tracks the tenth preview ball, skin 9, as the shop camera sees it, shifted
        // by yMod.
        label.BallToFollow = shopCamera.Items[9].gameObject;
        label.yMod = 1;
        return shop;
    }

    private static BonusLevelUI BuildBonusUI(Transform w, GameManager game)
    {
        BonusLevelUI bonus = UI("BonusLevel", w).AddComponent<BonusLevelUI>();
        Transform b = bonus.transform;
        bonus.dotsBackGround = Picture("DotsBackground", b);
        bonus.bonusDots = new Image[BonusLevelUI.BONUS_LEVEL];
        bonus.bonusDotsBgs = new Image[BonusLevelUI.BONUS_LEVEL];
        bonus.bonusPerfectEffect = new Image[BonusLevelUI.BONUS_LEVEL];
        // Each bonus slot has a background, a dot and a flash; dots and flashes start with their
        // Image disabled.
        for (int i = 0; i < BonusLevelUI.BONUS_LEVEL; i++)
        {
            bonus.bonusDotsBgs[i] = Picture("DotBackground" + i, b);
            bonus.bonusDots[i] = Picture("Dot" + i, b);
            bonus.bonusPerfectEffect[i] = Picture("DotFlash" + i, b);
            bonus.bonusDots[i].enabled = bonus.bonusPerfectEffect[i].enabled = false;
        }
        bonus.playAgain = Press("PlayAgain", b, bonus.OnPlayBonusAgainPressed);
        // Skip runs the bonus UI's handler first, then restarts the scene.
        bonus.Skip = Press("SkipBonus", b, bonus.OnSkipPressed, game.RestartScene);
        bonus.Skip.targetGraphic = bonus.Skip.GetComponent<Image>();
        bonus.StartButton = Press("StartBonus", b, game.RestartScene).GetComponent<Image>();
        bonus.StartText = Label("StartText", bonus.StartButton.transform, "BONUS LEVEL!");
        bonus.BonusLabelText = Label("BonusLabel", b, "BONUS");
        bonus.OnScreenLabels = new[] { Label("Hint", b, "GET 4 TO UNLOCK A BONUS LEVEL") };
        bonus.BonusLevelComlipe = new[] { Label("Complete", b, "BONUS LEVEL COMPLETE") };
        foreach (GameObject hidden in new[] { bonus.playAgain.gameObject, bonus.Skip.gameObject, bonus.StartButton.gameObject })
        {
            hidden.SetActive(false);
        }
        // The start text and the completion label are disabled as components, not hidden as
        // objects.
        bonus.StartText.enabled = bonus.BonusLevelComlipe[0].enabled = false;
        return bonus;
    }

    private static LevelColors.PlatformColor Palette(Color normal)
    {
        // Good lies 30 percent toward white and Perfect 60 percent; for (0.3, 0.4, 0.8), Good is
        // (0.51, 0.58, 0.86) and Perfect is (0.72, 0.76, 0.92).
        LevelColors.PlatformColor color = new LevelColors.PlatformColor();
        color.Normal = normal;
        color.Good = Color.Lerp(normal, Color.white, 0.3f);
        color.Perfect = Color.Lerp(normal, Color.white, 0.6f);
        color.SuperPerfect = Color.white;
        return color;
    }

    /// <summary>
    /// SetParent with false keeps local values, but the position is then set in world space, so the
    /// default puts a node at the world origin whatever its parent.
    /// </summary>
    private static GameObject Node(string name, Transform parent, Vector3 position = default(Vector3))
    {
        GameObject node = new GameObject(name);
        node.transform.SetParent(parent, false);
        node.transform.position = position;
        return node;
    }

    private static T Add<T>(string name, Transform parent) where T : Component
    {
        // The child is placed at its parent's world position, which is local zero.
        return Node(name, parent, parent.position).AddComponent<T>();
    }

    private static GameObject UI(string name, Transform parent)
    {
        // Creating the object with a RectTransform makes it a UI element; no position is set, so
        // it keeps its local defaults.
        GameObject node = new GameObject(name, typeof(RectTransform));
        node.transform.SetParent(parent, false);
        return node;
    }

    private static Text Label(string name, Transform parent, string text)
    {
        Text label = UI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Picture(string name, Transform parent)
    {
        return UI(name, parent).AddComponent<Image>();
    }

    /// <summary>
    /// Press gives each button an Image as its target graphic and adds the given actions in order,
    /// which is also the order they run on click; with none given, the button starts with no
    /// listeners.
    /// </summary>
    private static Button Press(string name, Transform parent, params UnityAction[] onClick)
    {
        GameObject node = UI(name, parent);
        Button button = node.AddComponent<Button>();
        button.targetGraphic = node.AddComponent<Image>();
        foreach (UnityAction action in onClick)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }
}
