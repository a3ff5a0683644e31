// Stand-in for Unity's UnityEngine.GameObject: a named, tagged, layered holder of components with a
// Transform; activation (SetActive cascades OnEnable/OnDisable through the host), component lookup and
// scene-wide find by name or tag (active objects in the scene only, never prefabs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsPrefab;
        [NonSerialized] internal bool m_DontDestroyOnLoad;
        [NonSerialized] internal bool m_Dying;
        [NonSerialized] string m_Tag = "Untagged";
        [NonSerialized] Transform m_Transform;

        /// <summary>
        /// Any int is kept here, whereas Unity allows only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Host.Register(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is taken, and null becomes Untagged, whereas Unity accepts only tags
            // defined in the project and raises an error for others.
            set { m_Tag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // True when the object is part of the scene (not a prefab kept by the host, not destroyed).
        internal bool InScene
        {
            get { return !m_Destroyed && !m_Transform.root.m_GameObject.m_IsPrefab; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            Host.RefreshHierarchy(this);
        }

        // Swaps the plain Transform for a RectTransform (Unity does this when a UI component is added).
        internal void UseRectTransform()
        {
            if (m_Transform is RectTransform)
            {
                return;
            }
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            m_Transform.MoveStateTo(rt);
            m_Components[0] = rt;
            Host.ReplaceComponent(m_Transform, rt);
            m_Transform = rt;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                UseRectTransform();
                return m_Transform;
            }
            return Host.AddComponent(this, componentType, true);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        void AddOwn<T>(List<T> found)
        {
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        // Active objects only: this one and its descendants, depth first.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            CollectInChildren(found);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            AddOwn(found);
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.CollectInChildren(found);
            }
        }

        public T GetComponentInParent<T>()
        {
            List<T> found = new List<T>();
            for (Transform t = m_Transform; t != null && found.Count == 0; t = t.m_Parent)
            {
                if (t.m_GameObject.activeInHierarchy)
                {
                    t.m_GameObject.AddOwn(found);
                }
            }
            return found.Count > 0 ? found[0] : default(T);
        }

        // ---- messages ----

        public void SendMessage(string methodName, object value)
        {
            Host.SendMessage(this, methodName, value);
        }

        // ---- find ----

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag finds nothing and gives null here, whereas Unity throws for a tag
            // not defined in the project.
            foreach (GameObject go in Host.LiveObjects())
            {
                if (go.activeInHierarchy && go.m_Tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Host.LiveObjects())
            {
                if (go.activeInHierarchy && go.m_Tag == tag)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }
}
