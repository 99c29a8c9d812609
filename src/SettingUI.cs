/*
 * Drives a settings panel that slides between a closed and an open x position while its two
 * background images blend between two colors, and a haptic toggle whose state is saved in
 * PlayerPrefs. Swtich flips the target state and Update moves toward it every frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SettingUI : MonoBehaviour
{
    public RectTransform bgPos;
    public Image bgImage;
    public Image bgImage2;


    /// <summary>
    /// Static, so other code can read the haptic setting without a reference to this panel.
    /// </summary>
    public static bool isHapticOn = true;
    public Image hapticImage;

    [Header("Don't touch pls")]
    public float ClosetState;
    public float OpenedState;
    
    [Header("Background Color")]
    public Color OpenedColor;
    public Color ClosedColor;
    public float colorChangeSpeed;
    
    
    [Header("Opening Speed")]
    public float Speed;

    private bool State;
    
    [Header("Haptic Color")]
    public Color HapticOnColor;
    public Color HapticOffColor;

    private void Awake()
    {
        // A missing key defaults to 1, so haptics start on.
        isHapticOn = PlayerPrefs.GetInt("settings.Haptic", 1) == 1;
        
        hapticImage.color = isHapticOn ? HapticOnColor : HapticOffColor;
        
        if (!iOSHapticFeedback.Instance.IsSupported())
        {
            // When the device has no haptic support, the open position is 48 units lower, so the
            // panel opens less far.
            OpenedState -= 48;
        }

    }

    public void Swtich()
    {
        State = !State;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 newPos = bgPos.anchoredPosition;
        Color newBgColor = bgImage.color;
        if (State)
        {
            // MoveTowards moves at most Speed units per second and stops exactly on the target.
            newPos.x = Mathf.MoveTowards(newPos.x, OpenedState, Speed * Time.deltaTime);
            // Lerp with a fixed factor each frame closes that share of the remaining gap: with
            // 0.1, each frame covers 10 percent of what is left, so the color eases in and never
            // overshoots.
            newBgColor = Color.Lerp(newBgColor, OpenedColor, colorChangeSpeed);
        }
        else
        {
            newPos.x = Mathf.MoveTowards(newPos.x, ClosetState, Speed * Time.deltaTime);
            newBgColor = Color.Lerp(newBgColor, ClosedColor, colorChangeSpeed);
        }

        bgImage.color = newBgColor;
        bgImage2.color = newBgColor;

        bgPos.anchoredPosition = newPos;
    }

    public void SwtichHaptic()
    {
        isHapticOn = !isHapticOn;
        hapticImage.color = isHapticOn ? HapticOnColor : HapticOffColor;
        // Saved at once, so the choice is there on the next Awake.
        PlayerPrefs.SetInt("settings.Haptic", isHapticOn ? 1 : 0);
    }
}
