// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the
// components the game's screens hold, with their state and no drawing.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public partial class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        /// <summary>A copy for a clone: listeners on cloned parts call the clone's own parts.</summary>
        internal UnityEvent CloneFor(Dictionary<object, object> map)
        {
            var c = (UnityEvent)MemberwiseClone();
            c.calls = calls.ConvertAll(a => a.Target != null && map.TryGetValue(a.Target, out object t) ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), t, a.Method) : a);
            return c;
        }
        public void AddListener(UnityAction a) { calls.Add(a); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }
}

namespace UnityEngine.UI
{
    public partial class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public partial class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        /// <summary>The height the text needs: its lines times the line height.</summary>
        public float preferredHeight { get { return (text.Split('\n').Length) * fontSize * 1.15f; } }
    }

    public partial class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public partial class Button : Behaviour
    {
        public partial class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public partial class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
        public EventSystem() { current = this; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject g) { currentSelectedGameObject = g; }
    }
}
