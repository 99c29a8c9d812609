using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// Takes the result of the real-money purchases. Skin 9 is the only product PopUpShop sells, so a completed purchase owns it.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public static IAPManager instance;
    public static bool isADDisabled;

    [Header("Events")]
    public UnityEvent onSkinbuy = new UnityEvent();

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
    }

    public void OnPurchaseComplete(Product product)
    {
        ShopManager.instance.SetSkinBuy(9);
        onSkinbuy.Invoke();
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // Nothing is granted; the shop keeps its state.
        Debug.Log("Purchase failed: " + product.definition.id + " " + reason);
    }
}
