/*
 * Offers an unowned skin to try, rent or buy after enough wins. Static fields hold the offer state
 * for as long as the process runs. A state of 1 means a trial skin is on, a state of 2 means the
 * end-of-level offer was shown or closed, and isRent with rentTime marks a rental. Awake reapplies
 * a trial skin or an unexpired rental over the saved skin. ShowPopUP picks and previews a random
 * unowned skin, OnTryNewSkinPressed equips it for a trial, and EnableEndGamePopUp offers buy or
 * rent after a win.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TryNewSkin : MonoBehaviour
{
    public static TryNewSkin instance;
    public int skinToTry;
    public GameObject UIToShow;
    public Button BuyButton;
    public Transform IngameBallPos;
    public static byte state;
    public static int winsTillShowOffer;
    public static int state_skin_id;
    public static int currentWins;
    public Image popUp;
    public Image EndLevelpopUp;
    public static bool isRent;
    public static DateTime rentTime;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        if (winsTillShowOffer <= 0)
        {
            // The integer Random.Range excludes the upper bound, so the threshold is 3 to 7 wins.
            winsTillShowOffer = UnityEngine.Random.Range(3, 8);
        }
        if (state == 1 || (isRent && rentTime > DateTime.Now))
        {
            skinToTry = state_skin_id;
            SkinManager.instance.UpdatePlayerSkin(skinToTry);
            
        }
    }

    public void ShowPopUP()
    {
        // Collects each unowned index from 0 to 8, growing the array by one for each hit.
        int[] unbufedSkins = new int[0];
        for (int i = 0; i < 9; i++)
        {
            if (!ShopManager.instance.IsSkinBuyed(i))
            {
                Array.Resize(ref unbufedSkins, unbufedSkins.Length + 1);
                unbufedSkins[unbufedSkins.Length - 1] = i;
            }
        }
        skinToTry = unbufedSkins[UnityEngine.Random.Range(0, unbufedSkins.Length)];
        state_skin_id = skinToTry;
        var c = FindObjectOfType<LevelColors>();
        c.PrevewCamera.gameObject.SetActive(true);
        Color color = c.MainCamera.backgroundColor;
        color.a = 1f;
        popUp.color = color;
        // Darkens the background by 30% for the popup frame, for example a channel of 0.5 becomes
        // 0.35. Alpha is then reset to 1.
        Color color2 = color / 100f * 70f;
        color2.a = 1;
        popUp.transform.parent.GetComponent<Image>().color = color2;
        popUp.transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < IngameBallPos.childCount; i++)
        {
            Destroy(IngameBallPos.GetChild(i).gameObject);
        }
        GameObject nga = Instantiate(SkinManager.instance.PlayerSkins[state_skin_id]);
        nga.transform.SetParent(IngameBallPos);
        // The preview is shown at a quarter of the prefab's scale and centred on IngameBallPos.
        nga.transform.localScale = nga.transform.localScale / 4;
        nga.transform.localPosition = Vector3.zero;
        if (state_skin_id == 7)
        {
            nga.transform.localRotation = Quaternion.Euler(-180, 0, 0);
        }
    }

    public void OnWin()
    {
        // The check runs before the count rises, so with a threshold of 3 the offer can first
        // appear on the fourth win.
        EnableEndGamePopUp();
        currentWins++;
    }

    public bool NeedToShowRequest()
    {
        return winsTillShowOffer <= currentWins && HasUnopenedSkins();
    }

    public void onChangeSkin()
    {
        if (isRent)
        {
            isRent = false;
        }
    }

    private bool HasUnopenedSkins()
    {
        for (int i = 0; i < 9; i++)
        {
            if (!ShopManager.instance.IsSkinBuyed(i))
            {
                return true;
            }
        }
        return false;
    }

    public void OnTryNewSkinPressed()
    {
        state = 1;
        SkinManager.instance.UpdatePlayerSkin(skinToTry);
    }

    public void EnableEndGamePopUp()
    {
        // Shows only while a trial is active, and setting state to 2 afterwards stops it from
        // showing again.
        if (NeedToShowRequest() && state == 1)
        {
            var c = FindObjectOfType<LevelColors>();
            c.PrevewCamera.gameObject.SetActive(true);
            Color color = c.MainCamera.backgroundColor;
            color.a = 1f;
            EndLevelpopUp.color = color;
            Color color2 = color / 100f * 70f;
            color2.a = 1;
            EndLevelpopUp.transform.parent.GetComponent<Image>().color = color2;
            for (int i = 0; i < IngameBallPos.childCount; i++)
            {
                Destroy(IngameBallPos.GetChild(i).gameObject);
            }
            GameObject ng = Instantiate(SkinManager.instance.PlayerSkins[state_skin_id]);
            ng.transform.SetParent(IngameBallPos);
            ng.transform.localScale = ng.transform.localScale / 4;
            ng.transform.localPosition = Vector3.zero;
            if (state_skin_id == 7)
            {
                ng.transform.localRotation = Quaternion.Euler(-180, 0, 0);
            }
            BuyButton.GetComponentInChildren<Text>().text = "buy " + ShopManager.instance.GetSkinCostFor(state_skin_id);
            // The buy button stays visible but is disabled when the player can't afford the cost.
            if (!ShopManager.instance.HasMoney(ShopManager.instance.GetSkinCostFor(state_skin_id)))
            {
                BuyButton.interactable = false;
            }

            UIToShow.SetActive(true);
            state = 2;
        }
    }

    public static bool IsCustomSkinSelected()
    {
        return (isRent || state == 1);
    }

    public void SetRent()
    {
        isRent = true;
        // A rental lasts ten minutes of wall-clock time and is checked against DateTime.Now in
        // Awake.
        rentTime = DateTime.Now.AddMinutes(10);
    }

    public void TryToRent()
    {
        // No rental is granted here. The ad is requested with the "Rent_skin" tag, and the panel
        // closes whatever the ad's outcome.
        RewardedVideoManager.instance.RequestAd("Rent_skin");
        UIToShow.SetActive(false);
    }

    public void TryToBuy()
    {
        // On success the skin is marked owned, then ChangeSkin equips it and saves it. If funds
        // are short, the panel stays open.
        if (ShopManager.instance.ConsumeMoney(ShopManager.instance.GetSkinCostFor(skinToTry)))
        {
            UIToShow.SetActive(false);
            ShopManager.instance.SetSkinBuy(skinToTry);
            SkinManager.instance.ChangeSkin(skinToTry);
        }
    }

    public void OnClosePressed()
    {
        state = 2;
    }

    public void OnLose()
    {
    }
}
