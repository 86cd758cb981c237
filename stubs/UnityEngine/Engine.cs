// Stand-in for the Unity engine's clock, input, application and the components the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Each frame lasts a fixed 1/64 s here, whereas Unity reports the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 1 / 64f;
    }

    /// <summary>
    /// The host sets the mouse, presses and axes before a frame; presses and axes last that frame.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<int> Pressed = new HashSet<int>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        /// <summary>
        /// Writable here for the host; in Unity it is a read-only property fed by the real mouse.
        /// </summary>
        public static Vector3 mousePosition;

        public static void Press(int button) => Pressed.Add(button);

        public static void SetAxis(string axisName, float value) => Axes[axisName] = value;

        public static bool GetMouseButtonDown(int button) => Pressed.Contains(button);

        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out var value) ? value : 0;
    }

    public static class Application
    {
        public static void Quit() => Player.Running = false;
    }

    /// <summary>
    /// An orthographic camera over a screen of Width x Height pixels.
    /// </summary>
    public class Camera : Behaviour
    {
        public const int Width = 800;
        public const int Height = 600;

        public float orthographicSize = 5;

        public static Camera main => FindObjectOfType<Camera>();

        private float UnitsPerPixel => 2 * orthographicSize / Height;

        /// <summary>
        /// Camera rotation is ignored and the screen size is fixed here, whereas Unity applies the
        /// rotation and uses the real screen.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position +
            new Vector3((p.x - Width / 2f) * UnitsPerPixel, (p.y - Height / 2f) * UnitsPerPixel, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var offset = p - transform.position;
            return new Vector3(offset.x / UnitsPerPixel + Width / 2f, offset.y / UnitsPerPixel + Height / 2f, offset.z);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Behaviour
    {
        [SerializeField]
        private Vector3[] _positions = new Vector3[0];

        public int positionCount
        {
            get => _positions.Length;
            set => Array.Resize(ref _positions, value);
        }

        public void SetPositions(Vector3[] positions) => Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));

        public Vector3 GetPosition(int index) => _positions[index];
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type Type;

        public RequireComponent(Type requiredComponent)
        {
            Type = requiredComponent;
        }
    }
}
