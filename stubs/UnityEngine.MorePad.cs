// Stand-in for Unity's pointer events (UnityEngine.EventSystems), added for the pad's edit handles:
// the handler interfaces and the event data a press and a drag carry. The player plays the
// EventSystem's part and calls the handlers.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public partial class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        /// <summary>The object under the pointer.</summary>
        public GameObject pointerEnter { get; set; }
        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }
        /// <summary>Pointer movement since the last event.</summary>
        public Vector2 delta { get; set; }
    }
}
