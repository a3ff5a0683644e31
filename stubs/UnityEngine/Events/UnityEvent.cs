// Stand-in for Unity's UnityEngine.Events.UnityAction, UnityEvent and UnityEvent<T0>: runtime listeners
// only (no inspector-set persistent calls). Invoke calls the listeners in the order they were added.
// Listeners are not copied by Instantiate, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> m_Calls;

        List<UnityAction> Calls
        {
            get { return m_Calls ?? (m_Calls = new List<UnityAction>()); }
        }

        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> m_Calls;

        List<UnityAction<T0>> Calls
        {
            get { return m_Calls ?? (m_Calls = new List<UnityAction<T0>>()); }
        }

        public void AddListener(UnityAction<T0> call)
        {
            Calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
