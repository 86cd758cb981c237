// Stand-in for the Unity engine's Transform: world position, rotation and scale, and a plain parent and children.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?._children.Remove(this);
                _parent = value;
                value?._children.Add(this);
            }
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public int childCount => _children.Count;

        public Transform GetChild(int index) => _children[index];

        /// <summary>
        /// Only a direct child with this exact name matches here; Unity's Find also follows
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string childName) => _children.FirstOrDefault(c => c.gameObject.name == childName);

        public void Rotate(Vector3 axis, float angle)
        {
            rotation = rotation * Quaternion.AngleAxis(angle, axis);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
    }
}
