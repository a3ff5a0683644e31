// Stand-in for Unity's UnityEngine.Random: a repeatable seeded generator (xorshift128) behind Unity's
// static API. Range(float, float) includes both ends; Range(int, int) excludes max.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint s0;
        private static uint s1;
        private static uint s2;
        private static uint s3;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        /// <summary>Restarts the sequence: the same seed always gives the same numbers.</summary>
        public static void InitState(int seed)
        {
            uint x = (uint)seed;
            s0 = Mix(ref x);
            s1 = Mix(ref x);
            s2 = Mix(ref x);
            s3 = Mix(ref x);
        }

        // Spreads the seed's bits over each state word, so small seeds start well mixed.
        private static uint Mix(ref uint x)
        {
            x += 0x9E3779B9u;
            uint z = (x ^ (x >> 16)) * 0x85EBCA6Bu;
            z = (z ^ (z >> 13)) * 0xC2B2AE35u;
            return z ^ (z >> 16);
        }

        private static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        /// <summary>A number in 0..1, both included.</summary>
        public static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF; }
        }

        /// <summary>A float between min and max, both included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        /// <summary>An int from min up to but not including max (min when they are equal; if max is below
        /// min, from above max up to min).</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + (long)(NextUInt() % (uint)((long)maxExclusive - minInclusive)));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - (long)(NextUInt() % (uint)((long)minInclusive - maxExclusive)));
            }
            return minInclusive;
        }

        /// <summary>A point inside or on the circle of radius 1, uniformly spread.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * Mathf.PI;
                float radius = (float)Math.Sqrt(value);
                return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
            }
        }

        /// <summary>A point inside or on the sphere of radius 1, uniformly spread.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = value * 2f * Mathf.PI;
                float ring = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                float radius = (float)Math.Cbrt(value);
                return new Vector3((float)Math.Cos(angle) * ring, (float)Math.Sin(angle) * ring, z) * radius;
            }
        }
    }
}
