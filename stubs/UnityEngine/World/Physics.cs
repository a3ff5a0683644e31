// Stand-in for Unity's Physics, RaycastHit and Collision (no solver): Raycast returns the nearest hit among
// live colliders (spheres exactly, other shapes by their world bounds); each fixed step moves the bodies and
// sends OnTriggerEnter/OnTriggerExit/OnCollisionEnter when collider bounds start or stop overlapping.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct RaycastHit
    {
        private Collider m_Collider;
        private Vector3 m_Point;
        private float m_Distance;

        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Distance = distance;
        }

        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } }
        public float distance { get { return m_Distance; } }

        /// <summary>The hit Rigidbody's transform if the collider has one, else the collider's, as Unity.</summary>
        public Transform transform
        {
            get
            {
                if (m_Collider == null)
                {
                    return null;
                }
                Rigidbody body = m_Collider.attachedRigidbody;
                return body != null ? body.transform : m_Collider.transform;
            }
        }
    }

    /// <summary>What OnCollisionEnter receives: the other side of the contact.</summary>
    public class Collision
    {
        private readonly Collider m_Collider;

        internal Collision(Collider other)
        {
            m_Collider = other;
        }

        public Collider collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider.gameObject; } }
        public Transform transform { get { return m_Collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>Every layer but Ignore Raycast (2), as Unity.</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

        // Overlapping pairs seen at the last fixed step.
        private static HashSet<Pair> s_Contacts = new HashSet<Pair>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f)
            {
                return false;
            }
            Ray ray = new Ray(origin, dir);
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.IsLive() || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float d;
                if (HitShape(c, ray, out d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit(c, origin + dir * d, d);
                    found = true;
                }
            }
            return found;
        }

        // Where the ray enters the shape; false when it misses or starts inside.
        private static bool HitShape(Collider c, Ray ray, out float distance)
        {
            SphereCollider sphere = c as SphereCollider;
            if (sphere != null)
            {
                Vector3 toCenter = sphere.WorldCenter() - ray.origin;
                float r = sphere.WorldRadius();
                float along = Vector3.Dot(toCenter, ray.direction);
                float offSq = toCenter.sqrMagnitude - along * along;
                distance = 0f;
                if (toCenter.sqrMagnitude < r * r || along < 0f || offSq > r * r)
                {
                    return false;
                }
                distance = along - (float)Math.Sqrt(r * r - offSq);
                return true;
            }
            // Boxes and capsules are tested by their world axis-aligned bounds, unlike Unity,
            // which uses the exact shape. So a rotated box or a capsule can be hit in the empty
            // corners of its bounds.
            Bounds b = c.bounds;
            Vector3 o = ray.origin;
            Vector3 lo = b.min;
            Vector3 hi = b.max;
            if (o.x > lo.x && o.x < hi.x && o.y > lo.y && o.y < hi.y && o.z > lo.z && o.z < hi.z)
            {
                distance = 0f;
                return false;
            }
            return b.IntersectRay(ray, out distance);
        }

        internal static void HostFixedStep(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Step(dt, Gravity);
            }

            List<Collider> live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.IsLive())
                {
                    live.Add(c);
                }
            }

            HashSet<Pair> now = new HashSet<Pair>();
            List<Pair> started = new List<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    if (!CanTouch(a, b) || !Overlap(a, b))
                    {
                        continue;
                    }
                    Pair p = new Pair(a, b);
                    now.Add(p);
                    if (!s_Contacts.Contains(p))
                    {
                        started.Add(p);
                    }
                }
            }

            List<Pair> ended = new List<Pair>();
            foreach (Pair p in s_Contacts)
            {
                // A pair whose collider was destroyed, disabled or deactivated ends silently, as in Unity.
                if (!now.Contains(p) && p.A.IsLive() && p.B.IsLive())
                {
                    ended.Add(p);
                }
            }
            s_Contacts = now;

            // Only enter messages are sent here. Unity also sends OnTriggerStay and
            // OnCollisionStay on every step while a pair keeps overlapping; this stub never sends
            // them.
            foreach (Pair p in started)
            {
                if (p.A.isTrigger || p.B.isTrigger)
                {
                    Send(p.A, "OnTriggerEnter", p.B);
                    Send(p.B, "OnTriggerEnter", p.A);
                }
                else
                {
                    Send(p.A, "OnCollisionEnter", new Collision(p.B));
                    Send(p.B, "OnCollisionEnter", new Collision(p.A));
                }
            }
            // Ended pairs send only OnTriggerExit. Ended pairs with no trigger get no
            // OnCollisionExit, unlike Unity, which sends it when a contact ends.
            foreach (Pair p in ended)
            {
                if (p.A.isTrigger || p.B.isTrigger)
                {
                    Send(p.A, "OnTriggerExit", p.B);
                    Send(p.B, "OnTriggerExit", p.A);
                }
            }
        }

        internal static void HostReset()
        {
            s_Contacts = new HashSet<Pair>();
        }

        // Two colliders only meet when one side is a body, and not when they share one body.
        private static bool CanTouch(Collider a, Collider b)
        {
            if (a.gameObject == b.gameObject)
            {
                return false;
            }
            Rigidbody ra = a.attachedRigidbody;
            Rigidbody rb = b.attachedRigidbody;
            if (ra != null && ra == rb)
            {
                return false;
            }
            return ra != null || rb != null || a is CharacterController || b is CharacterController;
        }

        /// <summary>
        /// Overlap is exact only between two spheres, or between a sphere and another collider's
        /// bounds. All other pairs compare world bounds, where Unity compares the real shapes.
        /// </summary>
        private static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider;
            SphereCollider sb = b as SphereCollider;
            if (sa != null && sb != null)
            {
                float r = sa.WorldRadius() + sb.WorldRadius();
                return (sa.WorldCenter() - sb.WorldCenter()).sqrMagnitude < r * r;
            }
            if (sa != null || sb != null)
            {
                SphereCollider s = sa != null ? sa : sb;
                Bounds box = (sa != null ? b : a).bounds;
                Vector3 c = s.WorldCenter();
                Vector3 lo = box.min;
                Vector3 hi = box.max;
                Vector3 nearest = new Vector3(
                    Math.Clamp(c.x, lo.x, hi.x), Math.Clamp(c.y, lo.y, hi.y), Math.Clamp(c.z, lo.z, hi.z));
                float r = s.WorldRadius();
                return (nearest - c).sqrMagnitude < r * r;
            }
            Vector3 alo = a.bounds.min;
            Vector3 ahi = a.bounds.max;
            Vector3 blo = b.bounds.min;
            Vector3 bhi = b.bounds.max;
            return alo.x < bhi.x && ahi.x > blo.x
                && alo.y < bhi.y && ahi.y > blo.y
                && alo.z < bhi.z && ahi.z > blo.z;
        }

        // The message goes to the collider's object and, if elsewhere, to its Rigidbody's object.
        private static void Send(Collider to, string message, object arg)
        {
            if (!to)
            {
                return;
            }
            GameObject target = to.gameObject;
            Rigidbody body = to.attachedRigidbody;
            target.SendMessage(message, arg);
            if (body != null && body.gameObject != target)
            {
                body.gameObject.SendMessage(message, arg);
            }
        }

        // An unordered pair of colliders, compared by reference.
        private struct Pair : IEquatable<Pair>
        {
            public readonly Collider A;
            public readonly Collider B;

            public Pair(Collider a, Collider b)
            {
                A = a;
                B = b;
            }

            public bool Equals(Pair other)
            {
                return (ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B))
                    || (ReferenceEquals(A, other.B) && ReferenceEquals(B, other.A));
            }

            public override bool Equals(object obj)
            {
                return obj is Pair && Equals((Pair)obj);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B);
            }
        }
    }

    /// <summary>A set of layer bits; converts to and from int.</summary>
    public struct LayerMask
    {
        private int m_Mask;

        private static readonly Dictionary<string, int> s_Names = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
        };

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        /// <summary>The layer index of a built-in or host-added layer name; -1 when unknown.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && s_Names.TryGetValue(layerName, out layer) ? layer : -1;
        }

        /// <summary>Host side: names a layer (0..31), as a project's tag manager does.</summary>
        public static void HostSetLayerName(int layer, string layerName)
        {
            s_Names[layerName] = layer;
        }
    }
}
