/*
 * Runs a skin shop popup that steps through skins 0 to 9, shows each skin's name and cost, and
 * buys or equips the one shown. Awake reads the equipped skin from SkinManager and refreshes the
 * view. UpdateButtons rebuilds the buy button, cost labels and overlay from ShopManager state; it
 * runs on every skin change, after every buy press, and whenever IAPManager raises onSkinbuy. Skin
 * 9 is special: it can be paid with collected currency, and if the player has too little it goes
 * to an in-app purchase. A static timestamp shared by every popup instance decides whether a
 * donation video button appears next to the buy button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public class PopUpShop : MonoBehaviour
{
    public Image BuyButtonImage;
    public Button BuyButton;
    public int currentSkin = 0;

    public ShopCamera Camera;

    public Button leftButton;
    public Button RightButton;

    [Header("Cost")]
    public Text normalCost;
    public Text skinName;
    public GameObject GameObjectDonationCost;


    [Header("Sprites")]
    public Sprite ButtonUse;
    public Sprite ButtonBuy;

    public RawImage IMG;
    public RawImage IMGSkin9;

    [Header("Donation Button")]
    public RectTransform DonationVideoButton;

    /// <summary>
    /// Static, so it keeps its value across popup instances and scene reloads; it holds when the
    /// donation button was last pressed.
    /// </summary>
    private static DateTime _lastShownTime;
    private static bool isTimeInitialized = false;
    private void Awake()
    {
        IAPManager.instance.onSkinbuy.AddListener(UpdateButtons);

        currentSkin = SkinManager.instance.currentSkinID;
        onChangeSkin();

        // The first popup sets the timestamp 4 minutes in the past, so the 3-minute check in Start
        // passes and the donation button shows the first time.
        if (!isTimeInitialized)
        {
            _lastShownTime = DateTime.Now;
            _lastShownTime = _lastShownTime.AddMinutes(-4);
            isTimeInitialized = true;
        }
    }

    private void Start()
    {
        var diff = DateTime.Now - _lastShownTime;
        // With the timestamp at now minus 4 minutes, diff is 4 minutes, which is at least 3, so
        // the button shows; after a press, it stays hidden for the next 3 minutes.
        if (diff.TotalMinutes >= 3)
        {
            DonationVideoButton.gameObject.SetActive(true);
            DonationVideoButton.GetComponent<OnShowAndClick>().OnShow();
            var anchoredPosition = BuyButton.GetComponent<RectTransform>().anchoredPosition;
            // Moves the buy button left so it sits beside the donation button; the other branch
            // puts it back at x = 0.
            anchoredPosition.x = -75.8f;
            BuyButton.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
        }
        else
        {
            DonationVideoButton.gameObject.SetActive(false);
            var anchoredPosition = BuyButton.GetComponent<RectTransform>().anchoredPosition;
            anchoredPosition.x = 0;
            BuyButton.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
        }
    }

    public void OnDonationButtonPressed()
    {
        DonationVideoButton.gameObject.SetActive(false);
        
        // Starts the 3-minute cooldown that Start checks the next time a popup opens.
        _lastShownTime = DateTime.Now;
        
        var anchoredPosition = BuyButton.GetComponent<RectTransform>().anchoredPosition;
        anchoredPosition.x = 0;
        BuyButton.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
    }

    public void OnLeftPressed()
    {
        // The index is clamped to 0..9, so a press at either end only refreshes the view.
        if (currentSkin > 0)
        {
            currentSkin--;
        }
        onChangeSkin();
    }

    public void OnRightPressed()
    {
        if (currentSkin < 9)
        {
            currentSkin++;
        }
        onChangeSkin();
    }

    public void UpdateButtons()
    {
        // Refreshes everything for the current index; the name list from ShopManager must have an
        // entry for each index 0..9.
        skinName.text = ShopManager.instance.names[currentSkin];
        if (!ShopManager.instance.IsSkinBuyed(currentSkin))
        {
            BuyButtonImage.sprite = ButtonBuy;
            BuyButton.interactable = true;
            // Normal skins always show their cost; skin 9 shows its cost only when collected
            // currency covers it, and otherwise shows the donation cost object instead.
            if (currentSkin != 9)
            {
                normalCost.gameObject.SetActive(true);
                normalCost.text = ShopManager.instance.GetSkinCostFor(currentSkin).ToString();
                GameObjectDonationCost.SetActive(false);
            }
            else
            {
                int Need = ShopManager.instance.GetSkinCostFor(currentSkin);
                int Have = ShopManager.instance.player.Collector.collected;
                if (Have >= Need)
                {
                    normalCost.gameObject.SetActive(true);
                    normalCost.text = ShopManager.instance.GetSkinCostFor(currentSkin).ToString();
                    GameObjectDonationCost.SetActive(false);
                }
                else
                {
                    normalCost.gameObject.SetActive(false);
                    GameObjectDonationCost.SetActive(true);
                }
            }
        }

        // Checked again rather than using else, so the state is read after the branch above; an
        // owned skin shows the use sprite, with no cost, and is clickable only if not already
        // equipped.
        if (ShopManager.instance.IsSkinBuyed(currentSkin))
        {
            if (!SkinManager.instance.IsSkinSelected(currentSkin))
            {
                BuyButton.interactable = true;
            }
            else
            {
                BuyButton.interactable = false;
            }

            BuyButtonImage.sprite = ButtonUse;
            normalCost.gameObject.SetActive(false);
            GameObjectDonationCost.SetActive(false);

        }

        if (currentSkin == 9)
        {
            // The skin 9 overlay image stays visible until that skin is owned.
            if (ShopManager.instance.IsSkinBuyed(9))
            {
                IMGSkin9.enabled = false;
            }
            else
            {
                IMGSkin9.enabled = true;
            }
        }
    }

    void onChangeSkin()
    {
        // The right button is off only at the last index, 9; the left button is off only at 0.
        RightButton.interactable = false || currentSkin != 9;
        leftButton.interactable = currentSkin != 0;
        
        UpdateButtons();
        
        // Also tells the shop camera about the new index so the preview follows the selection.
        Camera.OnChangeSkin(currentSkin);
    }

    public void OnBuyPressed()
    {
        // An owned skin is equipped; the next check then fails because ownership did not change,
        // so a press never both equips and buys.
        if (ShopManager.instance.IsSkinBuyed(currentSkin))
        {
            SkinManager.instance.ChangeSkin(currentSkin);
            TryNewSkin.instance.onChangeSkin();
            BuyButton.interactable = false;

        }

        if (!ShopManager.instance.IsSkinBuyed(currentSkin))
        {
            if (currentSkin != 9) {
                // ConsumeMoney decides if the purchase goes through; on failure a normal skin does
                // nothing and the button stays as it is.
                if (ShopManager.instance.ConsumeMoney(ShopManager.instance.GetSkinCostFor(currentSkin)))
                {
                    ShopManager.instance.SetSkinBuy(currentSkin);
                    SkinManager.instance.ChangeSkin(currentSkin);
                    TryNewSkin.instance.onChangeSkin();
                    BuyButton.interactable = false;
                }
            }
            else
            {
                if (ShopManager.instance.ConsumeMoney(ShopManager.instance.GetSkinCostFor(currentSkin)))
                {
                    ShopManager.instance.SetSkinBuy(currentSkin);

                    SkinManager.instance.ChangeSkin(currentSkin);
                    TryNewSkin.instance.onChangeSkin();
                    BuyButton.interactable = false;
                
                }
                else
                {
                    // Skin 9 without enough currency goes to the store purchase for this product
                    // ID; when IAPManager later raises onSkinbuy, UpdateButtons runs again.
                    CodelessIAPStoreListener.Instance.InitiatePurchase ("jumper.skin.10k");	
                }
            }

        }

        // Refreshes the view after any outcome, including a purchase that failed.
        UpdateButtons();
    }
}
