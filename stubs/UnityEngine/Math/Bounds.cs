// Stand-in for Unity's UnityEngine.Bounds value type: an axis-aligned box by center and extents.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Extents * 2f; }
            set { m_Extents = value * 0.5f; }
        }

        public Vector3 min
        {
            get { return m_Center - m_Extents; }
        }

        public Vector3 max
        {
            get { return m_Center + m_Extents; }
        }

        /// <summary>True when the point is inside or on the box.</summary>
        public bool Contains(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            return point.x >= lo.x && point.x <= hi.x
                && point.y >= lo.y && point.y <= hi.y
                && point.z >= lo.z && point.z <= hi.z;
        }

        /// <summary>True when the boxes overlap or touch.</summary>
        public bool Intersects(Bounds other)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            Vector3 olo = other.min;
            Vector3 ohi = other.max;
            return lo.x <= ohi.x && hi.x >= olo.x
                && lo.y <= ohi.y && hi.y >= olo.y
                && lo.z <= ohi.z && hi.z >= olo.z;
        }

        /// <summary>Grows the box to include the point.</summary>
        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            lo = new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z));
            hi = new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z));
            m_Extents = (hi - lo) * 0.5f;
            m_Center = lo + m_Extents;
        }

        /// <summary>
        /// True when the ray meets the box; distance is along the ray to where it enters. A ray whose
        /// origin is inside the box hits it with distance 0.
        /// </summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            Vector3 lo = min;
            Vector3 hi = max;
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            float tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            if (!Slab(o.x, d.x, lo.x, hi.x, ref tNear, ref tFar)
                || !Slab(o.y, d.y, lo.y, hi.y, ref tNear, ref tFar)
                || !Slab(o.z, d.z, lo.z, hi.z, ref tNear, ref tFar)
                || tFar < 0f)
            {
                distance = 0f;
                return false;
            }
            distance = Math.Max(tNear, 0f);
            return true;
        }

        // Narrows [tNear, tFar] to where the ray is between lo and hi on one axis; false if never.
        private static bool Slab(float o, float d, float lo, float hi, ref float tNear, ref float tFar)
        {
            if (d == 0f)
            {
                return o >= lo && o <= hi;
            }
            float t1 = (lo - o) / d;
            float t2 = (hi - o) / d;
            if (t1 > t2)
            {
                float tmp = t1;
                t1 = t2;
                t2 = tmp;
            }
            tNear = Math.Max(tNear, t1);
            tFar = Math.Min(tFar, t2);
            return tNear <= tFar;
        }

        public override string ToString()
        {
            return "Center: " + m_Center + ", Extents: " + m_Extents;
        }
    }
}
