// Stand-in for the Unity engine's 2D physics: circle colliders, point tests and raycasts, no simulation.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's RaycastHit2D, which also reports point, normal, distance and collider, this
    /// stub holds only the hit transform.
    /// </summary>
    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract bool OverlapPoint(Vector3 point);

        /// <summary>
        /// How far along the ray it is first met, 0 when it holds the origin, null when missed.
        /// </summary>
        internal abstract float? Enter(Vector3 origin, Vector3 direction);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>
        /// Unity scales the radius by the lossy scale and honours an offset; this stub uses
        /// localScale and has no offset.
        /// </summary>
        private float ScaledRadius => radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y));

        private Vector3 FromCenter(Vector3 point) => new Vector3(point.x - transform.position.x, point.y - transform.position.y, 0);

        public override bool OverlapPoint(Vector3 point) => FromCenter(point).magnitude <= ScaledRadius;

        internal override float? Enter(Vector3 origin, Vector3 direction)
        {
            var m = FromCenter(origin);
            var along = m.x * direction.x + m.y * direction.y;
            var outside = m.x * m.x + m.y * m.y - ScaledRadius * ScaledRadius;
            if (outside <= 0)
                return 0;
            var discriminant = along * along - outside;
            if (along > 0 || discriminant < 0)
                return null;
            return -along - (float) Math.Sqrt(discriminant);
        }
    }

    public static class Physics2D
    {
        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit2D[] results)
        {
            direction = new Vector3(direction.x, direction.y, 0).normalized;
            var hits = Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.isActiveAndEnabled)
                .Select(c => (collider: c, distance: c.Enter(origin, direction)))
                .Where(h => h.distance != null)
                .OrderBy(h => h.distance)
                .Take(results.Length)
                .ToList();
            for (var i = 0; i < hits.Count; i++)
                results[i] = new RaycastHit2D { transform = hits[i].collider.transform };
            return hits.Count;
        }
    }
}
