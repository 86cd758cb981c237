// Stand-in for the Unity engine's GameObject: components, activation and copies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        internal bool Kept;
        private readonly bool _template;

        /// <summary>
        /// A template stands for a prefab: it is not in the scene and gets no messages, only copies.
        /// </summary>
        public GameObject(string name = null, bool template = false)
        {
            this.name = name;
            _template = template;
            transform = new Transform { gameObject = this };
            if (!template)
                Scene.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !_template && !Destroyed;

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (var required in type.GetCustomAttributes<RequireComponent>())
                if (!Components.Any(required.Type.IsInstanceOfType))
                    AddComponent(required.Type);
            var component = Attach(type);
            component.Refresh(false);
            return component;
        }

        private Component Attach(Type type)
        {
            var component = (Component) Activator.CreateInstance(type);
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            return Family().Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Family()
        {
            return new[] { this }.Concat(transform.Cast<Transform>().SelectMany(t => t.gameObject.Family()));
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            var components = Family().SelectMany(g => g.Components).ToList();
            var live = components.Select(c => c.Live).ToList();
            activeSelf = value;
            for (var i = 0; i < components.Count; i++)
                components[i].Refresh(live[i]);
        }

        /// <summary>
        /// An inactive copy with its children, public and [SerializeField] fields; activating it sends the messages.
        /// </summary>
        internal GameObject Clone(Transform parent)
        {
            // The copy keeps the original's name here; Unity's Instantiate appends "(Clone)".
            var copy = new GameObject(name) { activeSelf = false };
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (var component in Components)
            {
                var clone = copy.Attach(component.GetType());
                // Values are copied as they stand, so arrays and references to objects inside the
                // copied hierarchy still point at the originals. Unity's Instantiate instead gives
                // the copy its own serialized arrays and redirects inner references to the copied
                // objects.
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(clone, field.GetValue(component));
            }
            foreach (Transform child in transform)
                child.gameObject.Clone(copy.transform).activeSelf = child.gameObject.activeSelf;
            return copy;
        }

        internal override void Kill()
        {
            if (Destroyed)
                return;
            foreach (Transform child in transform)
                child.gameObject.Kill();
            foreach (var component in Components.ToList())
                component.Kill();
            base.Kill();
            transform.Kill();
            transform.parent = null;
            Scene.Remove(this);
        }
    }
}
