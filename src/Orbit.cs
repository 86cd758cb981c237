/*
 * Moves an object around a center while playing and draws its orbit circle while paused. Pausing
 * snaps it back to where it stood when play last began. Resuming stores its current position as
 * that restore point and the center's position as a baseline. Each playing frame follows the
 * center's movement, then turns around it.
 */
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Orbital
{
    public class Orbit : MonoBehaviour
    {
        public int AngularVelocity;
        public Transform Center;
        public LineRenderer OrbitRendererTemplate;

        private Vector3 _previousCenter;
        private Vector3 _initialPosition;
        
        private LineRenderer _lineRenderer;
        private bool _editing;
        
        [UsedImplicitly]
        private void Start()
        {
            // The line is a separate object, so OnDestroy removes it.
            _lineRenderer = Instantiate(OrbitRendererTemplate);
            _initialPosition = transform.position;

            PauseState.Instance.Paused.Subscribe(paused =>
            {
                _editing = paused;
                if (paused)
                {
                    transform.position = _initialPosition;
                }
                else
                {
                    _initialPosition = transform.position;
                    _previousCenter = Center.position;
                }
            }).AddTo(this);
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            if (_lineRenderer != null)
                Destroy(_lineRenderer.gameObject);
        }

        [UsedImplicitly]
        private void Update()
        {
            if (_editing)
            {
                RegenerateLineRenderer();
            }
            else
            {
                _lineRenderer.positionCount = 0;
                // Adds the center's movement since last frame so the orbit travels with a moving
                // center.
                transform.position += Center.position - _previousCenter;
                var rot = transform.rotation;
                // Degrees per second about the center's forward axis; the saved rotation is put
                // back so only position changes.
                transform.RotateAround(Center.position,  Center.forward, AngularVelocity * Time.deltaTime);
                transform.rotation = rot;
                _previousCenter = Center.position;
            }
        }

        private void RegenerateLineRenderer()
        {
            var radius = Vector3.Distance(transform.position, Center.position);
            // Integer division: radius 2 with AngularVelocity 30 gives 5 * 2 * 12 = 120 points,
            // zero velocity uses 16 (160 points), and a velocity above 360 in size gives none.
            var rev = 5 * radius * (AngularVelocity != 0 ? 360 / AngularVelocity : 16);
            var pointCount = (int) Mathf.Abs(rev);
            var points = new Vector3[pointCount];
            for (var i = 0; i < pointCount; i++)
            {
                var angle = 2 * Mathf.PI * i / pointCount;
                points[i] = Center.position + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * radius;
            }

            _lineRenderer.positionCount = pointCount;
            _lineRenderer.SetPositions(points);
        }
    }
}
