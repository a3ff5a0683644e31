// Stand-in for Unity's UnityEngine.Component: the part of a GameObject; forwards tag, name and the
// GetComponent family to its GameObject. Holds the engine's per-component lifecycle state and the
// internal hooks engine components override (OnHostAdded, OnHostEnabledChanged, OnHostDestroyed).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Live;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_Deferred;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override string GetName()
        {
            return m_GameObject.name;
        }

        internal override void SetName(string value)
        {
            m_GameObject.name = value;
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        // Right after AddComponent or a clone's field copy, before Awake.
        internal virtual void OnHostAdded()
        {
        }

        // After the effective enabled-and-active state changed (see m_Live).
        internal virtual void OnHostEnabledChanged()
        {
        }

        // When the component (or its GameObject) is destroyed.
        internal virtual void OnHostDestroyed()
        {
        }
    }
}
