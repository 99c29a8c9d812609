// Stand-in for the phone's own services the game calls: haptics, share sheet, review dialog, Facebook SDK and the joystick pack's base.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

// The haptic engine: records every trigger; only an iPhone supports it.
public class iOSHapticFeedback
{
    public enum iOSFeedbackType { SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy, Success, Warning, Failure, None }

    public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();
    public readonly List<iOSFeedbackType> Triggered = new List<iOSFeedbackType>();

    public void Trigger(iOSFeedbackType feedbackType) => Triggered.Add(feedbackType);
    public bool IsSupported() => Application.platform == RuntimePlatform.IPhonePlayer;

    // Clears the haptic record and the review-dialog count.
    internal static void HostReset() { Instance.Triggered.Clear(); LorriTro.RateInsideAppiOS.Requests = 0; }
}

// The share sheet: prints what would be shared.
public class NativeShare
{
    string title, text;
    public NativeShare SetTitle(string title) { this.title = title; return this; }
    public NativeShare SetText(string text) { this.text = text; return this; }
    public void Share() => Debug.Log("Share: " + title + " " + text);
}

namespace LorriTro
{
    // The store's review dialog: it can be asked for on an iPhone only.
    public class RateInsideAppiOS
    {
        public static int Requests;
        public static bool DisplayReviewDialog()
        {
            bool shown = Application.platform == RuntimePlatform.IPhonePlayer;
            if (shown) Requests++;
            Debug.Log("Review dialog " + (shown ? "requested" : "not available"));
            return shown;
        }
    }
}

namespace RabaGames
{
    public class RateInsideAppiOS : LorriTro.RateInsideAppiOS { }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static void Init(System.Action onInitComplete = null, System.Action<bool> onHideUnity = null, string authResponse = null)
        {
            onInitComplete?.Invoke();
        }
    }
}

// The joystick pack's base: subclasses turn pointer events into inputVector.
public abstract class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [Header("Options")]
    [Range(0f, 2f)] public float handleLimit = 1f;
    [Header("Components")]
    public RectTransform background;
    public RectTransform handle;

    protected Vector2 inputVector = Vector2.zero;
    public float Horizontal => inputVector.x;
    public float Vertical => inputVector.y;
    public Vector2 Direction => new Vector2(Horizontal, Vertical);

    public virtual void OnPointerDown(PointerEventData eventData) { }
    public virtual void OnDrag(PointerEventData eventData) { }
    public virtual void OnPointerUp(PointerEventData eventData) { }

    protected void ClampJoystick()
    {
        if (inputVector.magnitude > 1) inputVector = inputVector.normalized;
    }
}
