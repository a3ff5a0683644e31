// Stand-in for Unity's Collider, BoxCollider, SphereCollider, CapsuleCollider and CharacterController
// (no physics solver): shapes give world bounds from the transform; Physics reads them for raycasts and
// overlap messages. CharacterController.Move moves the transform without stopping at walls.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>The Rigidbody on this object or the nearest parent, as Unity attaches it.</summary>
        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>World-space axis-aligned box around the shape.</summary>
        public Bounds bounds
        {
            get { return WorldBox(LocalBoxCenter(), LocalBoxSize()); }
        }

        internal virtual Vector3 LocalBoxCenter()
        {
            return Vector3.zero;
        }

        internal virtual Vector3 LocalBoxSize()
        {
            return Vector3.zero;
        }

        // True for an enabled collider on an active object.
        internal bool IsLive()
        {
            return this && m_Enabled && gameObject.activeInHierarchy;
        }

        // The world box around a local box of the given center and size (all 8 corners transformed).
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f;
            Bounds b = new Bounds(transform.TransformPoint(center - e), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    (i & 1) != 0 ? e.x : -e.x,
                    (i & 2) != 0 ? e.y : -e.y,
                    (i & 4) != 0 ? e.z : -e.z);
                b.Encapsulate(transform.TransformPoint(center + corner));
            }
            return b;
        }

        // Largest absolute world scale factor of the transform.
        internal float MaxWorldScale()
        {
            Vector3 scale = transform.lossyScale;
            return Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalBoxCenter()
        {
            return center;
        }

        internal override Vector3 LocalBoxSize()
        {
            return size;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Vector3 LocalBoxCenter()
        {
            return center;
        }

        internal override Vector3 LocalBoxSize()
        {
            return Vector3.one * (radius * 2f);
        }

        internal Vector3 WorldCenter()
        {
            return transform.TransformPoint(center);
        }

        internal float WorldRadius()
        {
            return radius * MaxWorldScale();
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>Axis of the capsule: 0 X, 1 Y, 2 Z.</summary>
        public int direction = 1;

        internal override Vector3 LocalBoxCenter()
        {
            return center;
        }

        internal override Vector3 LocalBoxSize()
        {
            float d = radius * 2f;
            float h = Math.Max(height, d);
            return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
        }
    }

    /// <summary>An upright capsule that moves only when told to (Move), and counts as a body for overlaps.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        // How far below its bottom a collider still counts as ground (Unity's default skin width).
        private const float GroundSkin = 0.08f;

        internal override Vector3 LocalBoxCenter()
        {
            return center;
        }

        internal override Vector3 LocalBoxSize()
        {
            float d = radius * 2f;
            return new Vector3(d, Math.Max(height, d), d);
        }

        /// <summary>Moves the transform by motion (world space); nothing blocks it.</summary>
        public void Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
        }

        /// <summary>True when another live, non-trigger collider is right below the controller's bottom.</summary>
        public bool isGrounded
        {
            get
            {
                Bounds me = bounds;
                Vector3 lo = me.min;
                Bounds feet = new Bounds(
                    new Vector3(me.center.x, lo.y, me.center.z),
                    new Vector3(me.size.x * 0.9f, GroundSkin * 2f, me.size.z * 0.9f));
                foreach (Collider c in FindObjectsOfType<Collider>())
                {
                    if (c.gameObject == gameObject || c.isTrigger || !c.IsLive())
                    {
                        continue;
                    }
                    if (c.bounds.Intersects(feet))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
