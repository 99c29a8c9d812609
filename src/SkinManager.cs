/*
 * Saves the selected skin index in PlayerPrefs and swaps the visible skin model under a spawn
 * transform. Awake restores the saved index and, when ReplaceSkin is set, rebuilds the model
 * through ChangeSkin. UpdatePlayerSkin changes only the visual, while ChangeSkin also stores the
 * index. TryNewSkin uses UpdatePlayerSkin for trial skins without touching the saved choice.
 */
using UnityEngine;

public class SkinManager : MonoBehaviour
{
    private const string SKIN_SAVE = "skinSaveIndex";
    public static SkinManager instance;
    public int currentSkinID;
    public GameObject[] PlayerSkins;
    /// <summary>
    /// Indexed in parallel with PlayerSkins.
    /// </summary>
    public bool[] SkinRotation;
    public Transform PlayerSkinSpawnTransform;
    public bool ReplaceSkin;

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

        currentSkinID = PlayerPrefs.GetInt(SKIN_SAVE, 0);

        if (ReplaceSkin)
        {
            ChangeSkin(currentSkinID);
        }
    }

    public bool IsCurrentSkinRotate(int id)
    {
        return SkinRotation[id];
    }

    public bool IsCurrentSkinRotate()
    {
        return SkinRotation[currentSkinID];
    }

    public void ChangeSkin(int index)
    {
        currentSkinID = index;
        UpdatePlayerSkin(index);
        PlayerPrefs.SetInt(SKIN_SAVE, currentSkinID);
    }

    public void UpdatePlayerSkin(int index)
    {
        for (int i = 0; i < PlayerSkinSpawnTransform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount does not change while the
            // loop runs.
            Destroy(PlayerSkinSpawnTransform.GetChild(i).gameObject);
        }
        GameObject at = Instantiate(PlayerSkins[index]);
        at.transform.SetParent(PlayerSkinSpawnTransform, false);
        Squasher comp = PlayerSkinSpawnTransform.GetComponent<Squasher>();
        var comp2 = at.GetComponentInChildren<TrailRenderer>();
        // The Squasher receives the new trail and its base width so it can narrow the trail as the
        // skin squashes.
        if (comp2 != null)
        {
            comp.StartTrailWidth = comp2.startWidth;
            comp.trail = at.GetComponentInChildren<TrailRenderer>();
        }
    }

    public bool IsSkinSelected(int skin)
    {
        // While a rented skin is active, no owned skin reports as selected.
        if (TryNewSkin.isRent)
        {
            return false;
        }
        return currentSkinID == skin;
    }
}
