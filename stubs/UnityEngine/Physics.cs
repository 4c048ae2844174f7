// The engine's stand-in: plain box physics. Each Collider is an axis-aligned box the size of its
// object's world scale, centred on its position; StandIn.PlayFrame sends the overlap messages.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        internal Bounds box
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal bool Overlaps(Collider other)
        {
            Bounds a = box, b = other.box;
            for (var i = 0; i < 3; i++)
                if (a.min[i] > b.max[i] || b.min[i] > a.max[i])
                    return false;
            return true;
        }

        /// <summary>The point of the box nearest to position; position itself when inside.</summary>
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = box;
            return new Vector3(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y), Math.Clamp(position.z, b.min.z, b.max.z));
        }

        /// <summary>False when the ray misses the box, or starts inside it.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Bounds b = box;
            float enter = 0, exit = maxDistance;
            var inside = true;
            for (var i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                inside &= o >= lo && o <= hi;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (inside || enter > exit)
                return false;
            hitInfo.distance = enter;
            return true;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>2D physics is not simulated: nothing sends 2D messages.</summary>
    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Colliders of active objects whose box comes within radius and whose layer is in the mask.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            StandIn.components.OfType<Collider>()
                .Where(c => c.gameObject.live && ((1 << c.gameObject.layer) & layerMask) != 0 && (c.ClosestPointOnBounds(position) - position).magnitude <= radius)
                .ToArray();
    }
}
