/*
 * Tests for the game around a level: bonus level progress, skin shop purchases, the gems video,
 * skins on the ball, the try-new-skin offer and rent, daily rewards and settings. MetaTest adds
 * shared helpers. These are shortcuts into the title popup and the ball's skin, OpenTitle and
 * OpenShop to reach the shop, Drive to play a level to its end by steering at each next platform,
 * and Relaunch to start a new app run that keeps PlayerPrefs. Tests seed PlayerPrefs or static
 * fields before Launch, then read saved prefs, static flags and UI state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public abstract class MetaTest : GameTest
{
    protected static PopUps Title => Game.UI.TitlePanel.GetComponent<PopUps>();
    protected static int Crystals => Game.CurrentPlayer.Collector.collected;
    protected static Transform Ball => SkinManager.instance.PlayerSkinSpawnTransform;
    /// <summary>
    /// The last child under the skin spawn transform is taken as the skin in use, so its name reads
    /// like "Skin3(Clone)".
    /// </summary>
    protected static string BallSkin => Ball.GetChild(Ball.childCount - 1).name;

    /// <summary>
    /// Passing true to GetComponentsInChildren includes inactive buttons; First throws if no button
    /// has the name.
    /// </summary>
    protected static GameObject ButtonIn(GameObject parent, string name) =>
        parent.GetComponentsInChildren<Button>(true).First(b => b.name == name).gameObject;

    /// <summary>
    /// Launches and closes the daily reward popup that a fresh install opens on the title.
    /// </summary>
    protected static void OpenTitle()
    {
        Launch();
        Click(Title.CloseButton);
    }

    /// <summary>
    /// One frame is stepped after the click before the shop panel is returned.
    /// </summary>
    protected static PopUpShop OpenShop()
    {
        Click(ButtonIn(Title.TittleSceen, "ShopButton"));
        Host.Frame();
        return Title.Shop;
    }

    /// <summary>
    /// Holds the finger and drags only as far as needed to land on the next platform, until the level ends.
    /// </summary>
    protected static GameManager.GameState Drive()
    {
        // The finger is anchored at the horizontal middle, a third of the way up. A full 20% of
        // the screen width is the drag used for one unit of wanted sideways correction.
        Vector2 anchor = new Vector2(Screen.width / 2f, Screen.height / 3f);
        float width = Screen.width * 0.2f, drag = 0;
        Host.SetMouse(true, anchor);
        Host.Frame();
        // The 5400-frame cap stops a level that never ends from looping forever; the loop also
        // ends as soon as the state leaves Gameplay.
        for (int i = 0; i < 5400 && Game.CurrentGameState == GameManager.GameState.Gameplay; i++)
        {
            Vector3 ball = Game.CurrentPlayer.Body.transform.position;
            // The target is the nearest platform more than 1.5 units ahead of the ball in z.
            PlatformBody next = UnityEngine.Object.FindObjectsOfType<PlatformBody>().Where(p => p.transform.position.z > ball.z + 1.5f)
                .OrderBy(p => p.transform.position.z).FirstOrDefault();
            // The ball's x is clamped into the target's x ± 1.4, and the difference is clamped to
            // [-1, 1] and scaled by width. Example: ball at 0 and platform at 3 clamps to 1.6,
            // giving a full-width drag right. A ball at 2 is already inside [1.6, 4.4] and gets 0.
            // With no platform ahead, the result is 0.
            float want = next == null ? 0 : Mathf.Clamp(Mathf.Clamp(ball.x, next.transform.position.x - 1.4f, next.transform.position.x + 1.4f) - ball.x, -1, 1) * width;
            // GameInput re-anchors the drag when it shrinks, so a smaller drag passes through zero.
            drag = drag > 0 && want < drag || drag < 0 && want > drag ? 0 : want;
            Host.SetMouse(true, new Vector2(anchor.x + drag, anchor.y));
            Host.Frame();
        }
        // The finger is released and one more frame runs, so the returned state reflects the
        // release.
        Host.SetMouse(false, anchor);
        Host.Frame();
        return Game.CurrentGameState;
    }

    /// <summary>
    /// A new run of the app on the same device: the game's static fields start over, PlayerPrefs stay.
    /// </summary>
    protected static void Relaunch()
    {
        ResetStatics();
        Launch();
    }
}

public class BonusLevelTests : MetaTest
{
    [Fact]
    public void FourWinsFromLevel11UnlockAStraightBonusLevelThatKeepsTheLevelNumber()
    {
        // The saved level starts at 10, so four wins bring it to 14. The bonus run that follows is
        // expected to leave it at 14.
        PlayerPrefs.SetInt("level", 10);
        Launch();
        for (int win = 1; win <= 4; win++)
        {
            Assert.Equal(GameManager.GameState.Win, Drive());
            Assert.Equal(win, Game.UI.BonusLevelUi.bonusDots.Count(d => d.enabled));
            Assert.Equal(win == 4, Game.UI.BonusLevelUi.StartButton.gameObject.activeSelf);
            // Only the fourth win shows the start button; earlier wins are dismissed with
            // continue.
            Click(win == 4 ? Game.UI.BonusLevelUi.StartButton.gameObject : Game.UI.BonusLevelUi.ContinueButton);
        }
        Host.Frame();

        Assert.Equal(GameManager.GameState.Gameplay, Game.CurrentGameState);
        // The bonus level is straight: all twelve platforms sit at x 0, and eleven crystals follow
        // the player.
        Assert.All(UnityEngine.Object.FindObjectsOfType<PlatformBody>(), p => Assert.Equal(0f, p.transform.position.x));
        Assert.Equal(12, UnityEngine.Object.FindObjectsOfType<PlatformBody>().Length);
        Assert.Equal(11, UnityEngine.Object.FindObjectsOfType<CollectableFollowPlayer>().Length);
        Transform ball = Game.CurrentPlayer.Body.transform;
        Transform camera = Find<LevelColors>().MainCamera.transform;
        Vector2 finger = new Vector2(Screen.width / 2f, Screen.height / 3f);
        Host.SetMouse(true, finger);
        Host.Frame();
        float maxX = 0;
        // Holding the finger a full screen to the right for 40 frames pushes the ball to its side
        // limit. Every frame, the camera must stay at the offset (0, 8, -6) from the ball.
        for (int i = 0; i < 40; i++)
        {
            Host.SetMouse(true, finger + new Vector2(Screen.width, 0));
            Host.Frame();
            maxX = Mathf.Max(maxX, ball.position.x);
            Assert.True((camera.position - ball.position - new Vector3(0, 8, -6)).magnitude < 0.001f);
        }
        Assert.Equal(Game.CurrentPlayer.motor.BonusLevelBorders, maxX, 3);
        // Each following crystal is expected to share the ball's x to three decimals.
        Assert.All(UnityEngine.Object.FindObjectsOfType<CollectableFollowPlayer>(), c => Assert.Equal(ball.position.x, c.transform.position.x, 3));
        Assert.Equal(GameManager.GameState.Win, Drive());

        Assert.Equal(14, Game.save.GetLevel());
        Assert.True(Game.Score.CurrentScore > 0);
        // No area label text is expected after the bonus run.
        Assert.All(Game.UI.areaFX.Effects, e => Assert.Equal("", TextOf(e)));
        Assert.True(Game.UI.BonusLevelUi.Skip.gameObject.activeSelf);
        // Play again is expected to show a rewarded video; its play button then restarts a
        // twelve-platform bonus level.
        Click(Game.UI.BonusLevelUi.playAgain.gameObject);
        Host.Frame();
        Assert.Equal(1, IronSource.Agent.RewardedVideosShown);
        Click(RewardedVideoManager.instance.playButton);
        Host.Frame();
        Assert.Equal(GameManager.GameState.Gameplay, Game.CurrentGameState);
        Assert.Equal(12, UnityEngine.Object.FindObjectsOfType<PlatformBody>().Length);
    }

    [Fact]
    public void ProgressStartsAtLevel11UnlocksOnTheFourthEndAndTheCounterWrapsAfterTheReplay()
    {
        Launch();
        BonusLevelUI bonus = Game.UI.BonusLevelUi;
        // The level-10 end neither unlocks the bonus nor shows the bonus UI, and the ends of
        // levels 11 to 13 only add progress.
        Assert.False(bonus.OnLevelEnd(10));
        Assert.False(bonus.gameObject.activeSelf);
        Assert.False(bonus.OnLevelEnd(11));
        Assert.False(bonus.OnLevelEnd(12));
        Assert.False(bonus.OnLevelEnd(13));
        // The fourth counted end unlocks the bonus: the next level is marked bonus, the count
        // becomes 1, continue is hidden and the first label is blank.
        Assert.True(bonus.OnLevelEnd(14));
        Assert.True(BonusLevelUI.isNextLevelBonus);
        Assert.Equal(1, BonusLevelUI.BonusLevelCount);
        Assert.False(bonus.ContinueButton.activeSelf);
        Assert.Equal("", bonus.OnScreenLabels[0].text);

        // The bonus level ends: replay offered, progress back to no dots.
        Assert.True(bonus.OnLevelEnd(14));
        // The flag is cleared, the count stays at 1, and play again is shown.
        Assert.False(BonusLevelUI.isNextLevelBonus);
        Assert.Equal(1, BonusLevelUI.BonusLevelCount);
        Assert.True(bonus.playAgain.gameObject.activeSelf);
        Assert.DoesNotContain(bonus.bonusDots, d => d.enabled);

        // The replay sets the flag again and raises the count to 2. Its end resets the count to 0,
        // and the next normal end returns false with one dot lit.
        bonus.OnPlayBonusAgainPressed();
        Host.Frame();
        Assert.True(BonusLevelUI.isNextLevelBonus);
        Assert.Equal(2, BonusLevelUI.BonusLevelCount);
        Assert.True(bonus.OnLevelEnd(14));
        Assert.Equal(0, BonusLevelUI.BonusLevelCount);
        Assert.False(bonus.OnLevelEnd(14));
        Assert.Single(bonus.bonusDots, d => d.enabled);
    }
}

public class ShopTests : MetaTest
{
    [Fact]
    public void ShopBrowsesBuysUsesAndDeclinesAShortOrUnpaidPurchase()
    {
        // 100 crystals is exactly the price of the second skin listed below.
        PlayerPrefs.SetInt("collected", 100);
        OpenTitle();
        PopUpShop shop = OpenShop();
        Assert.False(Title.TittleSceen.activeSelf);
        Assert.True(Title.ShopCam.gameObject.activeSelf);
        // One of ten skins is owned at the start.
        Assert.Equal(" SKINS \n 1/10", TextOf(shop.GetComponentInChildren<SkinsCountText>()));
        Assert.Equal(new[] { "0", "100", "200", "300", "400", "500", "750", "1000", "1500", "10000" },
            shop.GetComponentInChildren<ScrollablePanel>().GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.Equal("Classic", shop.skinName.text);
        // The first skin is the one on the ball, and buy is expected to be disabled for it.
        Assert.False(shop.BuyButton.interactable);

        Click(shop.RightButton.gameObject);
        Assert.Equal("Tennis", shop.skinName.text);
        Assert.Equal("100", shop.normalCost.text);
        // Waits up to 300 frames for the shop camera to settle on item 1 before buying.
        Assert.True(RunUntil(() => shop.Camera.selectedGameObjcet == shop.Camera.Items[1], 300));
        // Buying spends all 100 crystals, saves skin index 1, puts Skin1 on the ball, and switches
        // the button sprite to use.
        Click(shop.BuyButton.gameObject);
        Assert.True(ShopManager.instance.IsSkinBuyed(1));
        Assert.Equal(1, PlayerPrefs.GetInt("skinSaveIndex"));
        Assert.Equal("Skin1(Clone)", BallSkin);
        Assert.Equal(0, Game.save.GetCollected());
        Assert.Same(shop.ButtonUse, shop.BuyButtonImage.sprite);

        // The next skin costs 200 and no crystals are left, so the purchase is refused with
        // nothing spent and skin 1 still in use.
        Click(shop.RightButton.gameObject);
        Click(shop.BuyButton.gameObject);
        Assert.False(ShopManager.instance.IsSkinBuyed(2));
        Assert.Equal(0, Crystals);
        Assert.Equal(1, SkinManager.instance.currentSkinID);

        // Two presses left return to the first skin, where left is disabled; buy on an owned skin
        // equips it.
        Click(shop.leftButton.gameObject);
        Click(shop.leftButton.gameObject);
        Assert.False(shop.leftButton.interactable);
        Click(shop.BuyButton.gameObject);
        Assert.Equal(0, SkinManager.instance.currentSkinID);

        // Nine presses right from the first skin reach the last one, Diamond, which shows a
        // donation cost. Without a paid store answer it stays unowned and no crystals change.
        for (int i = 0; i < 9; i++)
        {
            Click(shop.RightButton.gameObject);
        }
        Assert.Equal("Diamond", shop.skinName.text);
        Assert.False(shop.RightButton.interactable);
        Assert.True(shop.GameObjectDonationCost.activeSelf);
        Click(shop.BuyButton.gameObject);
        Assert.False(ShopManager.instance.IsSkinBuyed(9));
        Assert.Equal(0, Crystals);

        // Closing the shop restores the title screen and hides the shop camera.
        Click(Title.CloseButton);
        Assert.False(shop.gameObject.activeSelf);
        Assert.True(Title.TittleSceen.activeSelf);
        Assert.False(Title.ShopCam.gameObject.activeSelf);
    }

    [Fact]
    public void UsingASkinEndsARentAndAPaidStorePurchaseOwnsSkin9WithoutGems()
    {
        // Enough crystals are seeded that a failed purchase cannot be explained by the crystal
        // balance.
        PlayerPrefs.SetInt("collected", 9999);
        OpenTitle();
        // With a rent active, buy stays enabled on the first skin; pressing it ends the rent and
        // then disables buy.
        TryNewSkin.instance.SetRent();
        PopUpShop shop = OpenShop();
        Assert.True(shop.BuyButton.interactable);
        Click(shop.BuyButton.gameObject);
        Assert.False(TryNewSkin.isRent);
        Assert.False(shop.BuyButton.interactable);

        for (int i = 0; i < 9; i++)
        {
            Click(shop.RightButton.gameObject);
        }
        Assert.True(shop.GameObjectDonationCost.activeSelf);
        // With the store answering paid, skin 9 becomes owned and the crystals stay at 9999. It is
        // not equipped until buy, now showing use, is pressed again, and the skin 9 image is
        // hidden.
        CodelessIAPStoreListener.AnswerPaidForTests = true;
        Click(shop.BuyButton.gameObject);
        Assert.True(ShopManager.instance.IsSkinBuyed(9));
        Assert.Equal(9999, Crystals);
        Assert.Same(shop.ButtonUse, shop.BuyButtonImage.sprite);
        Assert.False(shop.IMGSkin9.enabled);
        Assert.Equal(0, SkinManager.instance.currentSkinID);
        Click(shop.BuyButton.gameObject);
        Assert.Equal(9, SkinManager.instance.currentSkinID);
    }
}

public class DonationVideoTests : MetaTest
{
    [Fact]
    public void ShopOffersAGemsVideoOnceUntilTheCooldownRuns()
    {
        OpenTitle();
        PopUpShop shop = OpenShop();
        RectTransform buy = shop.BuyButton.GetComponent<RectTransform>();
        Assert.True(shop.DonationVideoButton.gameObject.activeSelf);
        // While the video button shows, buy sits at x -75.8; once the button is hidden, buy moves
        // back to 0.
        Assert.Equal(-75.8f, buy.anchoredPosition.x, 3);

        Click(shop.DonationVideoButton.gameObject);
        Host.Frame();
        Assert.Equal(1, IronSource.Agent.RewardedVideosShown);
        // Watching the video grants 50 crystals.
        Assert.Equal(50, Game.save.GetCollected());
        Assert.False(shop.DonationVideoButton.gameObject.activeSelf);
        Assert.Equal(0f, buy.anchoredPosition.x);

        // After a won level and continue, the reopened shop still hides the video button because
        // its cooldown has not run.
        Click(Title.CloseButton);
        Assert.Equal(GameManager.GameState.Win, Play());
        Click(Game.UI.BonusLevelUi.ContinueButton);
        Host.Frame();
        Assert.False(OpenShop().DonationVideoButton.gameObject.activeSelf);
    }
}

public class SkinOnBallTests : MetaTest
{
    [Fact]
    public void DefaultBallSquashesAlongItsMotionAndASavedSkinRolls()
    {
        Launch();
        Tap();
        Host.Frames(60);
        Squasher squasher = Ball.GetComponent<Squasher>();
        Vector3 velocity = Game.CurrentPlayer.Body.Rigidbody.velocity;
        Assert.Equal("Skin0(Clone)", BallSkin);
        // The squash factor is speed × 0.035, which stretches z by 1 + f and narrows x by 1 − f/2.
        // Example: a speed of 10 gives f = 0.35, so z = 1.35 and x = 0.825. The ball must also
        // face along its velocity.
        Assert.Equal(velocity.magnitude * 0.035f, squasher.SquashFactor, 4);
        Assert.Equal(1 + squasher.SquashFactor, Ball.localScale.z, 4);
        Assert.Equal(1 - squasher.SquashFactor / 2, Ball.localScale.x, 4);
        Assert.True(Vector3.Dot(Ball.forward, velocity.normalized) > 0.9999f);

        // A saved skin 3 is expected to skip squashing, keeping unit scale. It rolls about x: its
        // right axis stays on world right while forward turns away.
        PlayerPrefs.SetInt("skinSaveIndex", 3);
        Launch();
        Assert.Equal("Skin3(Clone)", BallSkin);
        Tap();
        Host.Frames(60);
        Assert.Equal(Vector3.one, Ball.localScale);
        Assert.True(Vector3.Dot(Ball.rotation * Vector3.right, Vector3.right) > 0.9999f);
        Assert.True(Vector3.Dot(Ball.forward, Vector3.forward) < 0.9f);
    }
}

public class TryNewSkinTests : MetaTest
{
    [Fact]
    public void OfferAfterThreeToSevenWinsPutsTheSkinOnTheBallAndRentsItForAVideo()
    {
        Launch();
        int wins = 0;
        // Wins are played until the offer's parent becomes active, with at most 8 tries; the offer
        // must appear after 3 to 7 wins.
        while (!TryNewSkin.instance.popUp.transform.parent.gameObject.activeSelf && wins < 8)
        {
            Assert.Equal(GameManager.GameState.Win, Drive());
            wins++;
            Click(Game.UI.BonusLevelUi.ContinueButton);
            Host.Frame();
        }
        Assert.InRange(wins, 3, 7);
        GameObject offer = TryNewSkin.instance.popUp.transform.parent.gameObject;
        int skin = TryNewSkin.instance.skinToTry;
        Assert.False(ShopManager.instance.IsSkinBuyed(skin));

        // Try is expected to close the offer and put the offered skin on the ball for the next
        // level.
        Click(ButtonIn(offer, "Try"));
        Host.Frame();
        Assert.False(offer.activeSelf);
        Assert.Equal("Skin" + skin + "(Clone)", BallSkin);
        Assert.Equal(GameManager.GameState.Win, Drive());

        GameObject end = TryNewSkin.instance.UIToShow;
        Assert.True(end.activeSelf);
        // At the end of the trial level, buy shows the skin's cost and is disabled.
        Assert.Equal("buy " + ShopManager.instance.GetSkinCostFor(skin), TextOf(TryNewSkin.instance.BuyButton.GetComponentInChildren<Text>()));
        Assert.False(TryNewSkin.instance.BuyButton.interactable);
        // Rent is expected to play one rewarded video and set the rent flag. The selected skin ID
        // stays 0.
        Click(ButtonIn(end, "Rent"));
        Host.Frame();
        Assert.False(end.activeSelf);
        Assert.True(TryNewSkin.isRent);
        Assert.Equal(1, IronSource.Agent.RewardedVideosShown);
        Assert.Equal(0, SkinManager.instance.currentSkinID);
    }

    [Fact]
    public void OfferWaitsForTheThresholdAndTheTrialOrUnexpiredRentOutlivesAReload()
    {
        Launch();
        // SetRent with skin 4 is expected to set rentTime about ten minutes ahead.
        TryNewSkin.state_skin_id = 4;
        TryNewSkin.instance.SetRent();
        Assert.InRange((TryNewSkin.rentTime - DateTime.Now).TotalMinutes, 9.9, 10);
        // While the rent is unexpired, a reload keeps skin 4. Moving rentTime one second into the
        // past brings back Skin0 on the next launch.
        Launch();
        Assert.Equal("Skin4(Clone)", BallSkin);
        Assert.False(SkinManager.instance.IsSkinSelected(0));
        TryNewSkin.rentTime = DateTime.Now.AddSeconds(-1);
        Launch();
        Assert.Equal("Skin0(Clone)", BallSkin);

        // Trial state 1 also shows skin 4 after a reload, and closing the trial returns the
        // default skin on the next launch.
        TryNewSkin.state = 1;
        Launch();
        Assert.Equal("Skin4(Clone)", BallSkin);
        TryNewSkin.instance.OnClosePressed();
        Launch();
        Assert.Equal("Skin0(Clone)", BallSkin);

        // The offer is due at 3 wins and not at 2. With skins 1 to 8 bought, no offer is expected
        // even at the threshold.
        TryNewSkin.winsTillShowOffer = 3;
        TryNewSkin.currentWins = 2;
        Assert.False(TryNewSkin.instance.NeedToShowRequest());
        TryNewSkin.currentWins = 3;
        Assert.True(TryNewSkin.instance.NeedToShowRequest());
        for (int i = 1; i < 9; i++)
        {
            ShopManager.instance.SetSkinBuy(i);
        }
        Assert.False(TryNewSkin.instance.NeedToShowRequest());
    }
}

public class DailyRewardTests : MetaTest
{
    [Fact]
    public void NoPopupOnANetworkErrorThenDayZeroPaysFiveCrystalsOnce()
    {
        // With the clock request failing with status 500, the daily data does not load and the
        // popup stays hidden.
        Clock.StatusCode = 500;
        Launch();
        Assert.False(DailyRewardManager.IsDataLoaded());
        Assert.False(Title.DailyReward.gameObject.activeSelf);

        Clock.StatusCode = 200;
        Launch();
        PopUpDailyReward popUp = Title.DailyReward;
        Assert.True(popUp.gameObject.activeSelf);
        // Day 0 is current and its arrow is lit; taking the reward pays 5 crystals, and the popup
        // closes within 300 frames.
        Assert.Equal(0, popUp.currentDay);
        Assert.True(popUp.currentDaysArrows[0].enabled);
        Click(popUp.RewardButton.gameObject);
        Assert.True(RunUntil(() => !popUp.gameObject.activeSelf, 300));
        Assert.Equal(5, Crystals);
        Assert.Equal(5, Game.save.GetCollected());

        // Reopened from the title, the popup shows the reward button disabled because today's
        // reward is taken.
        Click(ButtonIn(Title.TittleSceen, "DailyRewardButton"));
        Assert.True(popUp.gameObject.activeSelf);
        Assert.False(popUp.RewardButton.interactable);
    }

    [Fact]
    public void EachNewDayAdvancesOnceAndWrapsAfterTheSeventhAndTakenHoldsForTheDay()
    {
        DateTime day = new DateTime(2024, 12, 30, 12, 0, 0);
        // The lambda captures the local day, so each later change to day is the time seen by the
        // next launch.
        Clock.Now = () => day;
        Launch();
        Assert.Equal(0, DailyRewardManager.GetCurrentDay());
        // Taking day 0 and relaunching on the same day keeps day 0 and shows no popup.
        DailyRewardManager.TakeReward();
        Relaunch();
        Assert.Equal(0, DailyRewardManager.GetCurrentDay());
        Assert.False(Title.DailyReward.gameObject.activeSelf);

        // Across the new year, then after three days away, and on to the wrap.
        for (int next = 1; next <= 7; next++)
        {
            // The third step jumps three days, yet the index still advances by one. Index next % 7
            // means the seventh step wraps back to 0.
            day = day.AddDays(next == 3 ? 3 : 1);
            Relaunch();
            Assert.Equal(next % 7, DailyRewardManager.GetCurrentDay());
            Assert.False(DailyRewardManager.IsRewardTaken());
            Assert.True(Title.DailyReward.gameObject.activeSelf);
        }
    }
}

public class SettingsTests : MetaTest
{
    [Fact]
    public void SettingsPanelSlidesAndHapticsSwitchOffSavedAndSilent()
    {
        OpenTitle();
        SettingUI settings = Find<SettingUI>();
        // Each click toggles the panel, and 30 frames let it slide to its opened or closed x.
        Click(ButtonIn(settings.gameObject, "SettingsButton"));
        Host.Frames(30);
        Assert.Equal(settings.OpenedState, settings.bgPos.anchoredPosition.x);
        Click(ButtonIn(settings.gameObject, "SettingsButton"));
        Host.Frames(30);
        Assert.Equal(settings.ClosetState, settings.bgPos.anchoredPosition.x);

        // Turning haptics off sets the off colour and saves 0; the default of 1 in GetInt would
        // show a missing save. A whole won level then triggers no haptics.
        Click(settings.hapticImage.gameObject);
        Assert.False(SettingUI.isHapticOn);
        Assert.Equal(settings.HapticOffColor, settings.hapticImage.color);
        Assert.Equal(0, PlayerPrefs.GetInt("settings.Haptic", 1));
        Assert.Equal(GameManager.GameState.Win, Play());
        Assert.Empty(iOSHapticFeedback.Instance.Triggered);
    }
}
