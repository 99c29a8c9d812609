/*
 * Fills the price labels of the first ten child items from ShopManager skin costs, indexed by
 * child position.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScrollablePanel : MonoBehaviour
{
    public RectTransform _rectTransform;
    public float ClampValues;
    public PopUpShop PopUpShop;

    void Start ()
    {
        _rectTransform = GetComponent<RectTransform>();

        // Requires at least ten children, each with a Text somewhere beneath it.
        for (int i = 0; i < 10; i++)
        {
            transform.GetChild(i).GetComponentInChildren<Text>().text = ShopManager.instance.GetSkinCostFor(i) + "";
        }
    }
}
