// Stand-in for Unity's UnityEngine.AI.NavMeshAgent and NavMeshPath (no nav mesh, no path finding):
// every point is reachable in a straight line. A new destination's path is ready at the next agent update
// (hasPath is false until then, as while Unity's path is pending); each update the agent turns to face the
// destination at angularSpeed (about the vertical only) and moves straight toward it at speed. No acceleration.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;

        [NonSerialized] private Vector3 m_Destination;
        [NonSerialized] private bool m_HasPath;
        [NonSerialized] private bool m_PathPending;
        [NonSerialized] private Vector3 m_Velocity;

        public Vector3 destination
        {
            get { return m_Destination; }
            set { SetDestination(value); }
        }

        /// <summary>False, with an error logged, when the agent is not active and enabled.</summary>
        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            if (!m_HasPath)
            {
                m_PathPending = true;
            }
            return true;
        }

        public bool hasPath
        {
            get { return m_HasPath; }
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
        }

        // Obsolete in Unity: lets a stopped agent move again. Nothing stops an agent here.
        public void Resume()
        {
        }

        // Disabling the agent drops its path, as Unity takes it off the nav mesh.
        internal override void OnHostEnabledChanged()
        {
            if (!isActiveAndEnabled)
            {
                m_HasPath = false;
                m_PathPending = false;
                m_Velocity = Vector3.zero;
            }
        }

        internal static void HostUpdate(float deltaTime)
        {
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (agent.isActiveAndEnabled)
                {
                    agent.Tick(deltaTime);
                }
            }
        }

        private void Tick(float dt)
        {
            if (m_PathPending)
            {
                m_PathPending = false;
                m_HasPath = true;
            }
            m_Velocity = Vector3.zero;
            if (!m_HasPath || dt <= 0f)
            {
                return;
            }
            Transform t = transform;
            Vector3 toGoal = m_Destination - t.position;
            Vector3 flat = new Vector3(toGoal.x, 0f, toGoal.z);
            if (flat.sqrMagnitude > 1e-8f)
            {
                t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
            }
            float distance = toGoal.magnitude;
            if (distance > 1e-4f)
            {
                float step = Math.Min(Math.Max(speed, 0f) * dt, distance);
                t.position = t.position + toGoal * (step / distance);
                m_Velocity = toGoal * (step / distance / dt);
                distance -= step;
            }
            if (distance <= 1e-4f)
            {
                // Reached the end of the path: it is used up.
                t.position = m_Destination;
                m_HasPath = false;
                m_Velocity = Vector3.zero;
            }
        }
    }

    /// <summary>A path holder; nothing fills it (there is no path finding).</summary>
    public sealed class NavMeshPath
    {
    }
}
