// Stand-in for the Unity engine: box colliders (axis-aligned, scaled by the object's scale) and
// the ray and sphere tests against them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Min()
        {
            Vector3 s = transform.localScale;
            return transform.position + center - new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) / 2f;
        }

        internal Vector3 Max()
        {
            Vector3 s = transform.localScale;
            return transform.position + center + new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) / 2f;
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
