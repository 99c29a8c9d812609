/*
 * Switches the title screen between the main menu, the daily reward pop-up and the shop by
 * toggling the shared background, overlay, close button and cameras. Each Show method first calls
 * ClosePopUps to return to the menu layout. It then tints the background with the level camera's
 * colour at full opacity before enabling its own panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopUps : MonoBehaviour
{
    public GameObject BackGround;
    public GameObject TittleSceen;
    public GameObject OverLay;
    public GameObject CloseButton;
    public GameObject MainMenuPlay;
    public PopUpDailyReward DailyReward;
    public PopUpShop Shop;
    public Camera MainCam;
    public Camera ShopCam;
    /// <summary>
    /// Static, so once shown, the first-time pop-up stays suppressed for every PopUps instance in
    /// the session.
    /// </summary>
    static bool _firstTimeShowDailyReward;

    public void ShowDailyRewardFirstTime()
    {
        if (_firstTimeShowDailyReward) return;
        ShowDailyReward();
        _firstTimeShowDailyReward = true;
    }
    public void ShowDailyReward()
    {
        ClosePopUps();
        GameManager gm = FindObjectOfType<GameManager>();
        // Returns after ClosePopUps has already reset the menu, so a show that cannot proceed
        // leaves the plain title screen.
        if (!DailyRewardManager.IsDataLoaded()||!gm.IsTittleScreen()) return;
        Color bgMain = FindObjectOfType<LevelColors>().MainCamera.backgroundColor;
        bgMain.a = 1;
        BackGround.GetComponent<Image>().color = bgMain;
        TittleSceen.SetActive(false);
        OverLay.SetActive(true);
        DailyReward.gameObject.SetActive(true);
        DailyReward.Init(bgMain);
        UpdateBG(true);
        MainMenuPlay.SetActive(false);
        CloseButton.SetActive(true);
    }
    public void ShowShop()
    {
        ClosePopUps();
        Color bgMain = FindObjectOfType<LevelColors>().MainCamera.backgroundColor;
        bgMain.a = 1;
        BackGround.GetComponent<Image>().color = bgMain;
        ShopCam.gameObject.SetActive(true);
        TittleSceen.SetActive(false);
        OverLay.SetActive(true);
        Shop.gameObject.SetActive(true);
        MainMenuPlay.SetActive(false);
        UpdateBG(true);
        CloseButton.SetActive(true);
    }
    public void ClosePopUps()
    {
        MainCam.gameObject.SetActive(true);
        TittleSceen.SetActive(true);
        OverLay.SetActive(true);
        // OnClosePressed runs only when the reward panel was open, just before it is hidden.
        if(DailyReward.gameObject.activeSelf)
        DailyReward.OnClosePressed();
        DailyReward.gameObject.SetActive(false);
        Shop.gameObject.SetActive(false);
        UpdateBG(false);
        CloseButton.SetActive(false);
        MainMenuPlay.SetActive(true);
        ShopCam.gameObject.SetActive(false);
    }
    public void UpdateBG(bool state)
    {
        BackGround.SetActive(state);
    }
}
