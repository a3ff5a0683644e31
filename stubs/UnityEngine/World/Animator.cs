// Stand-in for Unity's Animator, AnimatorStateInfo and StateMachineBehaviour (no controller asset, no
// transitions, no blending): parameters are kept by hash and read back; Play and CrossFade switch the layer's
// current state at once, calling OnStateExit on the old state and OnStateEnter on the new one of every
// behaviour the host attached; each frame (Animator.HostUpdate) normalizedTime advances (every state is 1 s
// long) and OnStateUpdate is called. A state set by a hash that was never made by StringToHash keeps that
// hash as both its full-path and short-name hash.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_ShortName;
        internal float m_NormalizedTime;

        public int fullPathHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_ShortName; } }
        /// <summary>Whole part = loops done, fraction = progress in the current loop.</summary>
        public float normalizedTime { get { return m_NormalizedTime; } }
    }

    /// <summary>
    /// The animator calls these three virtual methods: a subclass's method runs only when it overrides one.
    /// </summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        internal void HostCall(string message, Animator animator, AnimatorStateInfo info, int layer)
        {
            // As in Unity, an exception in a behaviour is logged and the animator goes on.
            try
            {
                if (message == "OnStateEnter")
                {
                    OnStateEnter(animator, info, layer);
                }
                else if (message == "OnStateExit")
                {
                    OnStateExit(animator, info, layer);
                }
                else
                {
                    OnStateUpdate(animator, info, layer);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public class Animator : Behaviour
    {
        private const float StateLength = 1f;
        private const string BaseLayer = "Base Layer";

        // Strings seen by StringToHash or by name calls, so a state set by hash can get its names back.
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

        public float speed = 1f;

        [NonSerialized] private Dictionary<int, object> m_Params = new Dictionary<int, object>();
        [NonSerialized] private Dictionary<int, AnimatorStateInfo> m_States = new Dictionary<int, AnimatorStateInfo>();
        // Copied by Instantiate; OnHostAdded then gives the copy its own instances, as each Unity animator has.
        private List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();

        /// <summary>Stable across runs: 32-bit FNV-1a of the UTF-16 code units.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "")
            {
                h = (h ^ c) * 16777619;
            }
            int hash = unchecked((int)h);
            s_Names[hash] = name ?? "";
            return hash;
        }

        /// <summary>Host side: attaches a new behaviour that hears the state changes of every layer.</summary>
        public T AddBehaviour<T>() where T : StateMachineBehaviour
        {
            T behaviour = ScriptableObject.CreateInstance<T>();
            m_Behaviours.Add(behaviour);
            return behaviour;
        }

        internal override void OnHostAdded()
        {
            for (int i = 0; i < m_Behaviours.Count; i++)
            {
                m_Behaviours[i] = Object.Instantiate(m_Behaviours[i]);
            }
        }

        // ---- Parameters ----

        public void SetBool(string name, bool value) => m_Params[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => m_Params[id] = value;
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public bool GetBool(int id) => Get<bool>(id);

        public void SetFloat(string name, float value) => m_Params[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => m_Params[id] = value;
        public float GetFloat(string name) => Get<float>(StringToHash(name));
        public float GetFloat(int id) => Get<float>(id);

        public void SetInteger(string name, int value) => m_Params[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => m_Params[id] = value;
        public int GetInteger(string name) => Get<int>(StringToHash(name));
        public int GetInteger(int id) => Get<int>(id);

        /// <summary>No transition consumes a trigger here: once set it stays set (GetBool reads true).</summary>
        public void SetTrigger(string name) => m_Params[StringToHash(name)] = true;
        public void SetTrigger(int id) => m_Params[id] = true;

        // A parameter read as another type converts as Unity's typed parameters would (0/1 for bools).
        private T Get<T>(int id)
        {
            object v;
            if (!m_Params.TryGetValue(id, out v))
            {
                return default(T);
            }
            if (v is T)
            {
                return (T)v;
            }
            if (v is bool)
            {
                v = (bool)v ? 1 : 0;
            }
            return (T)Convert.ChangeType(v, typeof(T));
        }

        // ---- States ----

        /// <summary>Switches at once (no blend); cross-fading to the current state restarts it.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            CrossFade(StringToHash(stateName), normalizedTransitionDuration, layer, normalizedTimeOffset);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            SetState(stateHashName, layer, float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset, true);
        }

        /// <summary>Playing the current state again without a time leaves it running.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            bool keepTime = float.IsNegativeInfinity(normalizedTime);
            AnimatorStateInfo current;
            int index = layer < 0 ? 0 : layer;
            if (m_States.TryGetValue(index, out current) && IsState(current, stateNameHash))
            {
                if (!keepTime)
                {
                    current.m_NormalizedTime = normalizedTime;
                    m_States[index] = current;
                }
                return;
            }
            SetState(stateNameHash, layer, keepTime ? 0f : normalizedTime, false);
        }

        /// <summary>Zeroed info (hashes 0) while the layer has no state yet.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info;
            m_States.TryGetValue(layerIndex, out info);
            return info;
        }

        private static bool IsState(AnimatorStateInfo info, int hash)
        {
            return info.m_FullPath == hash || info.m_ShortName == hash;
        }

        private void SetState(int hash, int layer, float time, bool restartSame)
        {
            int index = layer < 0 ? 0 : layer;
            AnimatorStateInfo next = MakeState(hash, index);
            next.m_NormalizedTime = time;
            AnimatorStateInfo old;
            bool hadState = m_States.TryGetValue(index, out old);
            if (hadState && IsState(old, hash) && !restartSame)
            {
                return;
            }
            if (hadState)
            {
                foreach (StateMachineBehaviour b in m_Behaviours.ToArray())
                {
                    b.HostCall("OnStateExit", this, old, index);
                }
            }
            m_States[index] = next;
            foreach (StateMachineBehaviour b in m_Behaviours.ToArray())
            {
                b.HostCall("OnStateEnter", this, next, index);
            }
        }

        // Full path "Layer.State" and short name "State" from whichever of them the hash came from.
        private static AnimatorStateInfo MakeState(int hash, int layer)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            string name;
            if (!s_Names.TryGetValue(hash, out name))
            {
                info.m_FullPath = hash;
                info.m_ShortName = hash;
                return info;
            }
            int dot = name.LastIndexOf('.');
            if (dot >= 0)
            {
                info.m_FullPath = hash;
                info.m_ShortName = StringToHash(name.Substring(dot + 1));
            }
            else
            {
                info.m_ShortName = hash;
                info.m_FullPath = StringToHash((layer == 0 ? BaseLayer : "Layer " + layer) + "." + name);
            }
            return info;
        }

        internal static void HostUpdate(float deltaTime)
        {
            foreach (Animator animator in Object.FindObjectsOfType<Animator>())
            {
                if (animator.isActiveAndEnabled)
                {
                    animator.Tick(deltaTime);
                }
            }
        }

        private void Tick(float dt)
        {
            foreach (int layer in new List<int>(m_States.Keys))
            {
                AnimatorStateInfo info = m_States[layer];
                info.m_NormalizedTime += dt * speed / StateLength;
                m_States[layer] = info;
                foreach (StateMachineBehaviour b in m_Behaviours.ToArray())
                {
                    b.HostCall("OnStateUpdate", this, info, layer);
                }
            }
        }
    }
}
