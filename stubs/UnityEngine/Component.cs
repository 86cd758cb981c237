// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: scripts get their messages by name.
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool Awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal virtual bool Live => Awoken && !Destroyed && gameObject.activeInHierarchy;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        /// <summary>
        /// Sends Awake once the object is in an active scene object, then OnEnable or OnDisable when liveness changed.
        /// </summary>
        internal void Refresh(bool wasLive)
        {
            if (!Awoken && gameObject.InScene && gameObject.activeInHierarchy)
            {
                Awoken = true;
                Send("Awake");
            }
            if (Live != wasLive)
                Send(Live ? "OnEnable" : "OnDisable");
        }

        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal override void Kill()
        {
            if (Destroyed)
                return;
            if (Live)
                Send("OnDisable");
            if (Awoken)
                Send("OnDestroy");
            base.Kill();
            gameObject.Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool _enabled = true;
        internal bool Started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                var wasLive = Live;
                _enabled = value;
                Refresh(wasLive);
            }
        }

        public bool isActiveAndEnabled => Live;

        internal override bool Live => base.Live && _enabled;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
