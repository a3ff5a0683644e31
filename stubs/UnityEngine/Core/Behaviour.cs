// Stand-in for Unity's UnityEngine.Behaviour: a component that can be enabled or disabled; changing
// enabled sends OnEnable/OnDisable (through the host) when the GameObject is active.
using System;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Host.Refresh(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Live; }
        }
    }
}
