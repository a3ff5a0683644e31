// Stand-in for Unity's Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer, Material, Texture and
// Texture2D (nothing is drawn): a renderer holds its material slots; reading material/materials gives this
// renderer its own copies as Unity does (a copy named "<name> (Instance)" is made the first time a slot's
// material is read, then reused), materials returns a copy of the array, and assigning sets the slots.
// A material keeps colours, floats, textures and the main texture offset by property name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected Texture()
        {
        }
    }

    public class Texture2D : Texture
    {
        /// <summary>No pixels are kept.</summary>
        public Texture2D(int width, int height)
        {
        }
    }

    public class Material : Object
    {
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private Vector2 m_MainTextureOffset;

        /// <summary>Host side: a material of that name with colour white (no shader is needed here).</summary>
        public Material(string name)
        {
            this.name = name;
            SetColor("_Color", Color.white);
        }

        /// <summary>A copy with the same name and property values.</summary>
        public Material(Material source)
        {
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_MainTextureOffset = source.m_MainTextureOffset;
        }

        /// <summary>The "_Color" property.</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>The "_MainTex" property.</summary>
        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return m_MainTextureOffset; }
            set { m_MainTextureOffset = value; }
        }

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        /// <summary>Colour (0,0,0,0) for a property never set.</summary>
        public Color GetColor(string name)
        {
            Color c;
            return m_Colors.TryGetValue(name, out c) ? c : default(Color);
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        /// <summary>0 for a property never set.</summary>
        public float GetFloat(string name)
        {
            float f;
            return m_Floats.TryGetValue(name, out f) ? f : 0f;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        /// <summary>Null for a property never set.</summary>
        public Texture GetTexture(string name)
        {
            Texture t;
            return m_Textures.TryGetValue(name, out t) ? t : null;
        }
    }

    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material[] m_Materials = new Material[0];

        // Copies this renderer made; a slot holding one of these is not copied again.
        [NonSerialized] private readonly List<Material> m_Owned = new List<Material>();

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>Slot 0, shared with whatever else uses the material; never copied.</summary>
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        /// <summary>A copy of the slot array (the materials themselves are not copied).</summary>
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>This renderer's own copy of slot 0 (made on first read); setting puts the given material in slot 0.</summary>
        public Material material
        {
            get { return m_Materials.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }

        /// <summary>A new array of this renderer's own copies of every slot; setting replaces the slots.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    Own(i);
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        private Material Own(int slot)
        {
            Material m = m_Materials[slot];
            if (m == null || m_Owned.Exists(o => ReferenceEquals(o, m)))
            {
                return m;
            }
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            m_Owned.Add(copy);
            m_Materials[slot] = copy;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds: " + index);
                return;
            }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.GetPosition index out of bounds: " + index);
                return Vector3.zero;
            }
            return m_Positions[index];
        }
    }
}
