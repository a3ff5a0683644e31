// Stand-in for Unity's Gizmos (nothing is drawn): each Draw call is recorded, with its kind, place, size
// and the current colour, in Gizmos.HostDrawn for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        /// <summary>
        /// One recorded shape. Kind is "WireSphere", "Sphere", "WireCube", "Cube" or "Line". Position is the
        /// center (or the line's start); Size the cube's size; Radius the sphere's.
        /// </summary>
        public struct HostShape
        {
            public string Kind;
            public Vector3 Position;
            public Vector3 Size;
            public float Radius;
            public Color Color;
        }

        /// <summary>Host side: the shapes drawn since the last Gizmos.HostReset (Host.Reset).</summary>
        public static readonly List<HostShape> HostDrawn = new List<HostShape>();

        private static Color s_Color = Color.white;

        public static Color color
        {
            get { return s_Color; }
            set { s_Color = value; }
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Add("WireSphere", center, Vector3.zero, radius);
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
            Add("Sphere", center, Vector3.zero, radius);
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Add("WireCube", center, size, 0f);
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
            Add("Cube", center, size, 0f);
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Add("Line", from, Vector3.zero, 0f);
        }

        private static void Add(string kind, Vector3 position, Vector3 size, float radius)
        {
            HostShape s;
            s.Kind = kind;
            s.Position = position;
            s.Size = size;
            s.Radius = radius;
            s.Color = s_Color;
            HostDrawn.Add(s);
        }

        internal static void HostReset()
        {
            HostDrawn.Clear();
            s_Color = Color.white;
        }
    }
}
