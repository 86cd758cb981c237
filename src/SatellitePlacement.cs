/*
 * Lets the player place and remove orbiting satellites with the mouse. Each frame a cursor snaps
 * to the nearest orbit object without a Transmitter. Unless the pointer is over UI, a left click
 * spends one satellite from GameManager's count to spawn a copy of SatelliteTemplate orbiting that
 * object. A right click deletes user-placed transmitters under the pointer, refunding one each.
 * Flip reverses spin for later placements.
 */
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Orbital
{
    [RequireComponent(typeof(Button))]
    public class SatellitePlacement : MonoBehaviour
    {
        public Orbit SatelliteTemplate;
        public Transform Cursor;

        public int AngularVelocityMultiplier;
        public float MinDistance;
        public float MaxDistance;
        
        private int _direction = 1;

        public void Flip()
        {
            // This sign becomes the sign of each new satellite's AngularVelocity; the half turn
            // mirrors this object to show it.
            _direction = -_direction;
            transform.Rotate(Vector3.up, 180);
        }
        
        private Vector3 WorldMouse()
        {
            var mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Drops depth so distances compare in the XY plane only.
            mouse.z = 0;
            return mouse;
        }

        private void CreateSatellite(Vector3 position, Transform center)
        {
            if (GameManager.Instance.TransmitterCount.Value > 0)
                GameManager.Instance.TransmitterCount.Value--;
            else
                return;

            GetComponent<AudioSource>().Play();
            
            var localPosition = position - center.position;
            // Keeps the click direction but clamps the distance: with MinDistance 2 and
            // MaxDistance 5, a click 8 units away lands 5 units out.
            localPosition = localPosition.normalized * Mathf.Clamp(localPosition.magnitude, MinDistance, MaxDistance);
            // Disabled before cloning so the copy's Start waits until Center and AngularVelocity
            // are set and it is enabled below.
            SatelliteTemplate.enabled = false;
            var newSat = Instantiate(SatelliteTemplate, center.position + localPosition, Quaternion.identity);
            newSat.Center = center;
            newSat.AngularVelocity = _direction * AngularVelocityMultiplier;
            newSat.enabled = true;
        }

        private void RemoveSatelliteUnderCursor(Vector3 mouse)
        {
            var sats = FindObjectsOfType<Transmitter>();
            foreach (var targetSat in sats)
            {
                if (!targetSat.UserPlaced)
                    continue;

                var satCollider = targetSat.GetComponent<Collider2D>();
                // Every overlapping user-placed transmitter is removed, with one refund apiece.
                if (satCollider != null && satCollider.OverlapPoint(mouse))
                {
                    Destroy(targetSat.gameObject);
                    GameManager.Instance.TransmitterCount.Value++;
                }
            }
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            Cursor.gameObject.SetActive(true);
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            Cursor.gameObject.SetActive(false);
        }

        [UsedImplicitly]
        private void Update()
        {
            var mouse = WorldMouse();
            
            // First throws when no such orbit exists, so the scene needs at least one.
            var nearest = FindObjectsOfType<Orbit>()
                .Where(o => o.GetComponent<Transmitter>() == null)
                .OrderBy(t => Vector3.Distance(t.transform.position, mouse))
                .First();
            Cursor.position = nearest.transform.position;
            Cursor.localScale = nearest.transform.localScale;

            if (EventSystem.current.IsPointerOverGameObject())
                return;

            if (Input.GetMouseButtonDown(0))
            {
                CreateSatellite(mouse, nearest.transform);
            }

            if (Input.GetMouseButtonDown(1))
            {
                RemoveSatelliteUnderCursor(mouse);
            }
        }
    }
}
