// Stand-in for Unity's Coroutine and AsyncOperation: a running coroutine, which may yield null (one
// frame) or an AsyncOperation. The host resumes coroutines after Update (see Host.RunCoroutines).
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal object m_Waiting;
        internal int m_YieldFrame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }

    public class AsyncOperation
    {
        internal float m_Progress;
        internal bool m_IsDone;

        internal AsyncOperation()
        {
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            get { return m_Progress; }
        }
    }
}
