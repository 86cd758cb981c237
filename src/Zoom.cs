/*
 * Smoothly zooms an orthographic camera from the Zoom input axis, which must be defined in the
 * input settings.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Orbital
{
    [RequireComponent(typeof(Camera))]
    public class Zoom : MonoBehaviour
    {
        public float ApproachingSpeed;
        public float MaxSize;
        public float MinSize;

        private Camera _camera;
        private float _targetZoom;

        [UsedImplicitly]
        private void Start()
        {
            _camera = GetComponent<Camera>();
            _targetZoom = _camera.orthographicSize;
        }

        [UsedImplicitly]
        private void Update()
        {
            // The target moves by the axis value each frame and stays within MinSize and MaxSize.
            _targetZoom = Mathf.Clamp(_targetZoom + Input.GetAxis("Zoom"), MinSize, MaxSize);
            // Covers ApproachingSpeed of the remaining gap per frame: size 5, target 8, speed 0.1
            // gives 5.3.
            _camera.orthographicSize = Mathf.Lerp(_camera.orthographicSize, _targetZoom, ApproachingSpeed);
        }
    }
}
