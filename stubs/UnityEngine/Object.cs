// Stand-in for the Unity engine's UnityEngine.Object: a plain host for the game's scripts, not the engine.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This stub has no delay overload as Unity does; the object is only queued, and dies when
    /// Player.Frame kills Player.Doomed after that frame's Updates.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool Destroyed;

        private static bool Dead(Object o) => ReferenceEquals(o, null) || o.Destroyed;

        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => this == other as Object;

        public override int GetHashCode() => base.GetHashCode();

        internal virtual void Kill()
        {
            Destroyed = true;
        }

        public static void Destroy(Object obj)
        {
            Player.Doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component) target).gameObject).Kept = true;
        }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            return Copy(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, null, t =>
            {
                t.position = position;
                t.rotation = rotation;
            });
        }

        private static T Copy<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            var source = original as GameObject ?? ((Component) (Object) original).gameObject;
            var copy = source.Clone(parent);
            place?.Invoke(copy.transform);
            copy.SetActive(source.activeSelf);
            return original is Component component
                ? (T) (Object) copy.Components[source.Components.IndexOf(component)]
                : (T) (Object) copy;
        }

        /// <summary>
        /// Unlike Unity, only components are searched, so asking for GameObject finds nothing.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }
}
