// Stand-in for the Unity engine: box colliders (axis-aligned, scaled by the object's scale) and
// the ray and sphere tests against them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An axis-aligned box in world space.</summary>
    public struct Bounds
    {
        Vector3 mCenter;
        Vector3 mExtents;

        public Bounds(Vector3 center, Vector3 size)
        {
            mCenter = center;
            mExtents = size / 2f;
        }

        public Vector3 center { get { return mCenter; } }
        public Vector3 size { get { return mExtents * 2f; } }
        public Vector3 min { get { return mCenter - mExtents; } }
        public Vector3 max { get { return mCenter + mExtents; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>The world box the collider takes up; a plain collider is a point at its object.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The box moved by the object's position and stretched by its local scale (rotation is ignored).</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Bounds(transform.position + center, new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
            }
        }

        internal Vector3 Min()
        {
            return bounds.min;
        }

        internal Vector3 Max()
        {
            return bounds.max;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// Only BoxColliders are searched, so a plain Collider or any other shape is never hit
        /// here, unlike Unity, where every collider type counts.
        /// </summary>
        static IEnumerable<BoxCollider> Colliders(int layerMask)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                BoxCollider c = (BoxCollider)o;
                if (c.enabled && c.gameObject.active && (layerMask & (1 << c.gameObject.layer)) != 0)
                    yield return c;
            }
        }

        /// <summary>The nearest box the ray enters within maxDistance, on a layer of the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            foreach (BoxCollider c in Colliders(layerMask))
            {
                Vector3 min = c.Min(), max = c.Max();
                // Starting near at 0 means a ray whose origin lies inside a box hits it at
                // distance 0; Unity's Raycast does not detect a collider that contains the ray's
                // origin.
                float near = 0f, far = best;
                bool through = true;
                for (int axis = 0; axis < 3 && through; axis++)
                {
                    float o = axis == 0 ? ray.origin.x : (axis == 1 ? ray.origin.y : ray.origin.z);
                    float d = axis == 0 ? ray.direction.x : (axis == 1 ? ray.direction.y : ray.direction.z);
                    float lo = axis == 0 ? min.x : (axis == 1 ? min.y : min.z);
                    float hi = axis == 0 ? max.x : (axis == 1 ? max.y : max.z);
                    if (Math.Abs(d) < 1e-6f)
                    {
                        through = o >= lo && o <= hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    through = near <= far;
                }
                if (through && near < best)
                {
                    best = near;
                    hit.point = ray.GetPoint(near);
                    hit.distance = near;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }

        /// <summary>The boxes that reach into the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (BoxCollider c in Colliders(-1))
            {
                Vector3 min = c.Min(), max = c.Max();
                Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if (Vector3.Distance(nearest, position) <= radius)
                    found.Add(c);
            }
            return found.ToArray();
        }
    }
}
