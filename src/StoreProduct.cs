/*
 * Opens a store page for a product. On iPhone it calls a natively linked function, and on other
 * platforms it opens a market URL.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class storeManager
{

    [DllImport("__Internal")]
    private static extern void _showStoreWithProduct(string productIdentifier);

    public static void showStoreWithProduct(string productIdentifier)
    {
        // On other platforms this method does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _showStoreWithProduct(productIdentifier);
        }
    }
}

public class StoreProduct : MonoBehaviour
{

    public void ShowBangIO()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            storeManager.showStoreWithProduct("APP_STORE_ID");
            // Returning here keeps the iPhone path from also opening the market link.
            return;
        }
        Application.OpenURL("market://details?id=com.pelraren.bangio");
    }

}
