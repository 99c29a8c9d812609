/*
 * Shows how many of skin indices 0 to 9 the shop reports as bought, as text such as " SKINS \n
 * 3/10", set once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinsCountText : MonoBehaviour
{
    void Start()
    {
        GetComponent<Text>().text = " SKINS \n " + GetSkinsCount().ToString() + "/10";
    }

    private int GetSkinsCount()
    {
        int result = 0;
        for (int i = 0; i < 10; i++)
        {
            if (ShopManager.instance.IsSkinBuyed(i))
                result += 1;
        }
        return result;
    }
}
