/*
 * Tracks which skins are owned and spends the player's collected currency. Ownership is stored in
 * PlayerPrefs as one int flag per index under a shared key prefix, and a value of 1 means owned.
 * Money is read and changed directly on the player's Collector, and onCollected fires after each
 * change so listeners can refresh. Skin 0 is marked owned on every Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Awake keeps the first instance and destroys the GameObjects of later ones.
    /// </summary>
    public static ShopManager instance;
    public Player player;

    public int[] costs;

    const string SHOP_SAVE = "shop_save_id_";
    public string[] names;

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

        if (!IsSkinBuyed(0))
        {
            SetSkinBuy(0);
        }
    }

    [ContextMenu("Clear")]
    public void ClearShop()
    {
        // Only indices 0 to 9 are reset, so entries outside that range keep their flag.
        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.SetInt(SHOP_SAVE + i, 0);
        }
    }

    [ContextMenu("Add 1")]
    public void Add1()
    {
        player.Collector.Collect(1);
    }

    [ContextMenu("Add 10")]
    public void Add10()
    {
        player.Collector.Collect(10);
    }

    [ContextMenu("Add 100")]
    public void Add100()
    {
        player.Collector.Collect(100);
    }

    [ContextMenu("Add 1k")]
    public void Add1k()
    {
        player.Collector.Collect(1000);
    }

    [ContextMenu("Add 10k")]
    public void Add10K()
    {
        player.Collector.collected += 10000;
        player.Collector.onCollected.Invoke(false);
    }

    [ContextMenu("Clear Money")]
    public void ClearMone()
    {
        player.Collector.collected = 0;
        player.Collector.onCollected.Invoke(false);
    }

    /// <summary>
    /// When the balance is short, for example collected 50 and count 80, it returns false without
    /// deducting anything. In both cases onCollected fires with true.
    /// </summary>
    public bool ConsumeMoney(int count)
    {
        if (player.Collector.collected < count)
        {
            player.Collector.onCollected.Invoke(true);
            return false;
        }

        player.Collector.collected -= count;
        player.Collector.onCollected.Invoke(true);
        return true;
    }

    public bool HasMoney(int count)
    {
        if (player.Collector.collected < count)
        {
            return false;
        }
        return true;
    }


    public void SetSkinBuy(int index)
    {
        PlayerPrefs.SetInt(SHOP_SAVE + index, 1);
    }

    public bool IsSkinBuyed(int index)
    {
        // Missing keys read as 0, so skins that were never bought report false.
        return PlayerPrefs.GetInt(SHOP_SAVE + index, 0) == 1;
    }

    public int GetSkinCostFor(int index)
    {
        return costs[index];
    }

    public string GetName(int index)
    {
        return names[index];
    }
}
