// Stand-in for Unity's UI and event-system components: plain state, a click goes through the button's pointer handler.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }
    public class RawImage : Graphic { public Texture texture; }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable, EventSystems.IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData() { }
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public static class RectTransformUtility
    {
        // A camera that is null by Unity's rule (none, or one on no GameObject) means an overlay canvas: screen = world x, y.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }

    public static partial class Host
    {
        // A tap on the button: its pointer-click handler decides whether onClick runs.
        public static void Click(UI.Button button) =>
            ((EventSystems.IPointerClickHandler)button).OnPointerClick(new EventSystems.PointerEventData(EventSystems.EventSystem.current) { position = button.transform.position });
    }
}
