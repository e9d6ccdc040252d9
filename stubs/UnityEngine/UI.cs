// Stand-in for the game engine's UI, event and scene packages (UnityEngine.UI, .Events,
// .EventSystems, .SceneManagement): values held, buttons and event triggers that the start wires,
// pointer events that pass only through an active EventSystem, and scene loads at the end of the
// frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Slider : Behaviour
    {
        float v;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public float value { get { return v; } set { v = Math.Max(minValue, Math.Min(maxValue, value)); } }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToList()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public GameObject pointerEnter { get; set; }
    }

    public enum EventTriggerType { PointerDown, PointerUp }

    /// <summary>Calls the entries wired to a pointer down or up on its object.</summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public class Entry
        {
            public EventTriggerType eventID;
            public UnityEvent callback = new UnityEvent();
        }

        public List<Entry> triggers { get; } = new List<Entry>();
        public void OnPointerDown(PointerEventData eventData) { Run(EventTriggerType.PointerDown); }
        public void OnPointerUp(PointerEventData eventData) { Run(EventTriggerType.PointerUp); }
        void Run(EventTriggerType id) { foreach (Entry e in triggers.Where(e => e.eventID == id)) e.callback.Invoke(); }
    }

    public class EventSystem : Behaviour
    {
        /// <summary>Sends a pointer event to the target or its nearest ancestor that handles it;
        /// nothing while no EventSystem is active.</summary>
        public static bool Send<T>(GameObject target, Vector2 position, Action<T, PointerEventData> call) where T : IEventSystemHandler
        {
            var current = (EventSystem)FindObjectOfType(typeof(EventSystem));
            if (current == null || !current.enabled || !current.gameObject.activeInHierarchy || !target.activeInHierarchy) return false;
            var data = new PointerEventData { position = position, pointerEnter = target };
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<T>().Where(h => !(h is Behaviour b) || b.enabled).ToList();
                if (handlers.Count == 0) continue;
                foreach (T h in handlers) call(h, data);
                return true;
            }
            return false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Simulation.RequestScene(sceneName); }
    }
}
