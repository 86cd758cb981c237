// Stand-in for the Unity engine's UI: events, buttons, text, images and the event system.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction _calls;

        public void AddListener(UnityAction call) => _calls += call;

        public void RemoveListener(UnityAction call) => _calls -= call;

        public void Invoke() => _calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The host clicks it by invoking onClick.
    /// </summary>
    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>
        /// Set by the host while the pointer is over the UI.
        /// </summary>
        public bool PointerOverUI;

        public bool IsPointerOverGameObject() => PointerOverUI;
    }
}
