// Stand-in for the Unity engine, written from this game's calls: box colliders, rigidbodies and the
// physics queries. Bodies are not moved by the stand-in: a force changes the velocity, which is the result.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's ForceMode also has Acceleration and VelocityChange; this stub has only Force and
    /// Impulse.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public class Collision
    {
        public GameObject gameObject;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract Vector3 boxCenter { get; }
        internal abstract Vector3 boxSize { get; }

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() != null)
                        return t.GetComponent<Rigidbody>();
                return null;
            }
        }

        /// <summary>World axis-aligned bounds of the box, as min and max corners.</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            Vector3 h = boxSize / 2;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = boxCenter + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                Vector3 p = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }

        /// <summary>The ray against this box, in its own space; a ray starting inside the box misses it.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z };
            Vector3 c = boxCenter, s = boxSize;
            float[] min = { c.x - s.x / 2, c.y - s.y / 2, c.z - s.z / 2 }, size = { s.x, s.y, s.z };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int face = 0;
            for (int a = 0; a < 3; a++)
            {
                if (Math.Abs(da[a]) < 1e-9f)
                {
                    if (oa[a] < min[a] || oa[a] > min[a] + size[a])
                        return false;
                    continue;
                }
                float t1 = (min[a] - oa[a]) / da[a], t2 = (min[a] + size[a] - oa[a]) / da[a];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > enter) { enter = t1; face = a; }
                exit = Math.Min(exit, t2);
            }
            if (enter > exit || enter < 0 || enter > maxDistance)
                return false;
            float[] p = { oa[0] + da[0] * enter, oa[1] + da[1] * enter, oa[2] + da[2] * enter };
            int u = face == 0 ? 2 : 0, v = face == 1 ? 2 : 1;
            hitInfo.collider = this;
            hitInfo.distance = enter;
            // The stub fills textureCoord for any box it hits. Unity gives a texture coordinate
            // only for a MeshCollider and zero for other colliders.
            hitInfo.textureCoord = new Vector2((p[u] - min[u]) / size[u], (p[v] - min[v]) / size[v]);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 boxCenter { get { return center; } }
        internal override Vector3 boxSize { get { return size; } }
    }

    /// <summary>A unit box shaped by its transform.</summary>
    public class MeshCollider : Collider
    {
        /// <summary>
        /// The stub treats a mesh collider as a unit box scaled by its transform. Unity tests
        /// against the mesh itself.
        /// </summary>
        internal override Vector3 boxCenter { get { return Vector3.zero; } }
        internal override Vector3 boxSize { get { return Vector3.one; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;

        public Vector3 position { get { return transform.position; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        /// <summary>A force acts over the step; an impulse at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The stub changes velocity at once, even on a kinematic body. Unity applies forces
            // during the next physics step and does not move kinematic bodies by force.
            velocity += (mode == ForceMode.Force ? force * Time.fixedDeltaTime : force) / mass;
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }

        /// <summary>Pushes away from the centre, lowered by the upwards modifier, fading to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 away = position - explosionPosition;
            if (away.magnitude > explosionRadius)
                return;
            Vector3 dir = (position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(dir * explosionForce * (1 - away.magnitude / explosionRadius));
        }
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Enabled()
        {
            foreach (Collider c in PlayerLoop.Components<Collider>())
                if (c.enabled)
                    yield return c;
        }

        /// <summary>The nearest collider along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Collider c in Enabled())
            {
                RaycastHit h;
                if (c.Raycast(ray, out h, float.PositiveInfinity) && (!any || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    any = true;
                }
            }
            return any;
        }

        /// <summary>Every collider whose box comes within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Enabled())
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                // The stub tests the sphere against the box's world axis-aligned bounds. For a
                // rotated box these are larger than the box that Unity tests.
                Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((nearest - position).magnitude <= radius)
                    found.Add(c);
            }
            return found.ToArray();
        }
    }
}
