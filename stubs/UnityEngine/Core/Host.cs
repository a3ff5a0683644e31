// Stand-in for the Unity player loop and scene system (no Unity counterpart as a class): keeps the
// objects, wakes and messages components, steps frames, runs coroutines, destroys and loads scenes.
// Tests and the example drive it: Reset, AddScene, Build, Prefab, Step, Run, DrawGizmos.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        struct PendingDestroy
        {
            public Object target;
            public double due;
        }

        struct SceneEntry
        {
            public string name;
            public Action build;
        }

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<Component> s_PendingWake = new List<Component>();
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<SceneEntry> s_Scenes = new List<SceneEntry>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static int s_DeferDepth;
        static bool s_Dirty;
        static double s_FixedAccumulator;

        internal static int s_ActiveScene = -1;
        static int s_PendingScene = -1;
        static AsyncOperation s_PendingOp;
        static int s_PendingFrames;

        public static bool QuitRequested { get; set; }

        // Every address given to Application.OpenURL, in order.
        public static readonly List<string> OpenedUrls = new List<string>();

        // ================= test / example API =================

        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            s_Objects.Clear();
            s_Components.Clear();
            s_PendingWake.Clear();
            s_Destroys.Clear();
            s_Coroutines.Clear();
            s_Scenes.Clear();
            s_DeferDepth = 0;
            s_Dirty = false;
            s_FixedAccumulator = 0;
            s_ActiveScene = -1;
            s_PendingScene = -1;
            s_PendingOp = null;
            s_PendingFrames = 0;
            QuitRequested = false;
            OpenedUrls.Clear();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Time.HostReset();
            Input.HostReset();
            PlayerPrefs.HostLoad();
            AudioListener.pause = false;
            Physics.HostReset();
            Gizmos.HostReset();
            MEC.Timing.HostReset();
            // Random gets the same seed on every reset, so runs repeat exactly, whereas Unity
            // seeds it differently at each start.
            Random.InitState(0);
        }

        public static void AddScene(string name, Action build)
        {
            SceneEntry e;
            e.name = name;
            e.build = build;
            s_Scenes.Add(e);
        }

        // Runs build code with Awake/OnEnable held back; the new components wake when it returns.
        public static void Build(Action build)
        {
            s_DeferDepth++;
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
        }

        // A GameObject kept out of the scene: no messages, not found; Instantiate gives live copies.
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.m_IsPrefab = true;
            return go;
        }

        // One frame of `seconds` real time.
        public static void Step(float seconds)
        {
            Compact();

            // 1. time and input
            Time.s_UnscaledDeltaTime = seconds;
            Time.s_DeltaTime = seconds * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;
            Time.s_FrameCount++;
            Input.HostBeginFrame();

            // 2. Start
            RunStarts();

            // 3. fixed steps
            float frameDelta = Time.s_DeltaTime;
            float fixedDelta = Time.fixedDeltaTime;
            // The number of fixed steps per frame has no cap, whereas Unity limits how much time
            // one frame may catch up to Time.maximumDeltaTime. For example, Step(1f) with a
            // fixedDeltaTime of 0.02 runs 50 FixedUpdates here.
            s_FixedAccumulator += frameDelta;
            while (s_FixedAccumulator >= fixedDelta - 1e-6)
            {
                s_FixedAccumulator -= fixedDelta;
                Time.s_DeltaTime = fixedDelta;
                CallAll("FixedUpdate");
                Physics.HostFixedStep(fixedDelta);
            }
            Time.s_DeltaTime = frameDelta;

            // 4. Update, coroutines, engine updates
            CallAll("Update");
            RunCoroutines();
            MEC.Timing.HostUpdate();
            UnityEngine.AI.NavMeshAgent.HostUpdate(frameDelta);
            Animator.HostUpdate(frameDelta);

            // 5. destroys, scene load
            RunDestroys();
            RunSceneLoad();
        }

        // Steps frames of `frame` seconds until `seconds` of real time have passed (or Quit was asked).
        public static void Run(float seconds, float frame = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / frame - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step(frame);
            }
        }

        // The editor view: OnDrawGizmos on each active, enabled MonoBehaviour.
        public static void DrawGizmos()
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (c is MonoBehaviour && c.m_Live && !c.m_Destroyed)
                {
                    Invoke(c, "OnDrawGizmos", null, false);
                }
            }
        }

        // ================= objects and components =================

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            s_Components.Add(go.transform);
        }

        internal static Component AddComponent(GameObject go, Type type, bool fresh)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type + " is not a component type.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            s_Components.Add(c);
            if (fresh)
            {
                Cloner.FillSerialized(c);
                c.OnHostAdded();
            }
            if (s_DeferDepth > 0)
            {
                c.m_Deferred = true;
                s_PendingWake.Add(c);
            }
            else
            {
                Refresh(c);
            }
            return c;
        }

        internal static void ReplaceComponent(Component old, Component replacement)
        {
            int i = s_Components.IndexOf(old);
            if (i >= 0)
            {
                s_Components[i] = replacement;
            }
        }

        internal static void BeginDefer()
        {
            s_DeferDepth++;
        }

        internal static void EndDefer()
        {
            s_DeferDepth--;
            if (s_DeferDepth > 0)
            {
                return;
            }
            s_DeferDepth = 0;
            while (s_PendingWake.Count > 0)
            {
                Component[] wake = s_PendingWake.ToArray();
                s_PendingWake.Clear();
                foreach (Component c in wake)
                {
                    c.m_Deferred = false;
                }
                foreach (Component c in wake)
                {
                    Refresh(c);
                }
            }
        }

        // Brings a component's messages in line with its state: Awake the first time its object is
        // active in the scene, OnEnable/OnDisable when enabled-and-active changes.
        internal static void Refresh(Component c)
        {
            if (c.m_Deferred || c.m_Destroyed || c.m_GameObject.m_Dying)
            {
                return;
            }
            GameObject go = c.m_GameObject;
            bool active = go.InScene && go.activeInHierarchy;
            MonoBehaviour mb = c as MonoBehaviour;
            if (active && !c.m_Awoken)
            {
                c.m_Awoken = true;
                if (mb != null)
                {
                    Invoke(c, "Awake", null, false);
                    if (c.m_Destroyed)
                    {
                        return;
                    }
                    active = go.InScene && go.activeInHierarchy;
                }
            }
            Behaviour b = c as Behaviour;
            bool live = active && (b == null || b.m_Enabled);
            if (live != c.m_Live)
            {
                c.m_Live = live;
                if (mb != null)
                {
                    Invoke(c, live ? "OnEnable" : "OnDisable", null, false);
                }
                c.OnHostEnabledChanged();
            }
            if (!active && mb != null)
            {
                StopAllCoroutines(mb);
            }
        }

        internal static void RefreshHierarchy(GameObject root)
        {
            List<Component> all = new List<Component>();
            Collect(root.transform, all);
            foreach (Component c in all)
            {
                Refresh(c);
            }
        }

        static void Collect(Transform t, List<Component> into)
        {
            into.AddRange(t.m_GameObject.m_Components);
            foreach (Transform child in t.m_Children)
            {
                Collect(child, into);
            }
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.InScene)
                {
                    yield return go;
                }
            }
        }

        // Objects of a type that are in the scene and active (FindObject(s)OfType).
        internal static IEnumerable<Object> FindLive(Type type)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in LiveObjects())
                {
                    if (go.activeInHierarchy)
                    {
                        yield return go;
                    }
                }
                yield break;
            }
            foreach (Component c in s_Components.ToArray())
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed && c.m_GameObject.InScene && c.m_GameObject.activeInHierarchy)
                {
                    yield return c;
                }
            }
        }

        static void Compact()
        {
            if (!s_Dirty)
            {
                return;
            }
            s_Dirty = false;
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
        }

        // ================= messages =================

        // The message method of that name (private ones and base classes included), preferring the one
        // that takes a value when a value is sent, and the parameterless one otherwise.
        static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + withValue;
            MethodInfo found;
            if (!s_Methods.TryGetValue(key, out found))
            {
                found = Search(type, name, withValue ? 1 : 0) ?? Search(type, name, withValue ? 0 : 1);
                s_Methods[key] = found;
            }
            return found;
        }

        static MethodInfo Search(Type type, string name, int parameters)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // Calls a message on a MonoBehaviour; exceptions are logged, as Unity does, and do not stop the loop.
        static object Invoke(Component c, string name, object value, bool hasValue)
        {
            MethodInfo m = FindMethod(c.GetType(), name, hasValue);
            if (m == null)
            {
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && hasValue && value != null && !ps[0].ParameterType.IsInstanceOfType(value))
            {
                return null;
            }
            try
            {
                return m.Invoke(c, ps.Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            if (!go.InScene || !go.activeInHierarchy)
            {
                return;
            }
            // A message that no component takes is dropped silently, whereas Unity's SendMessage
            // with its default options logs an error when nothing receives it.
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed)
                {
                    Invoke(c, name, value, true);
                }
            }
        }

        static void CallAll(string name)
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (c.m_Live && c.m_Started && !c.m_Destroyed && c is MonoBehaviour)
                {
                    Invoke(c, name, null, false);
                }
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (Component c in s_Components.ToArray())
                {
                    if (c.m_Live && !c.m_Started && !c.m_Destroyed && c is MonoBehaviour)
                    {
                        c.m_Started = true;
                        any = true;
                        Invoke(c, "Start", null, false);
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        // ================= coroutines =================

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            for (int i = s_Coroutines.Count - 1; i >= 0; i--)
            {
                if (s_Coroutines[i].m_Owner == owner)
                {
                    s_Coroutines[i].m_Done = true;
                    s_Coroutines.RemoveAt(i);
                }
            }
        }

        // Runs the coroutine to its next yield.
        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.m_Done)
            {
                return;
            }
            if (!more)
            {
                co.m_Done = true;
                s_Coroutines.Remove(co);
                return;
            }
            co.m_Waiting = co.m_Routine.Current;
            co.m_YieldFrame = Time.frameCount;
        }

        static bool Ready(Coroutine co)
        {
            if (co.m_YieldFrame >= Time.frameCount)
            {
                return false;
            }
            AsyncOperation op = co.m_Waiting as AsyncOperation;
            // Only an AsyncOperation is waited on, and any other yielded value waits a single
            // frame, whereas Unity also honours yield instructions such as WaitForSeconds and
            // nested coroutines.
            return op == null || op.isDone;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!co.m_Done && Ready(co))
                {
                    Advance(co);
                }
            }
        }

        // ================= destroy =================

        internal static void QueueDestroy(Object target, float delay)
        {
            PendingDestroy d;
            d.target = target;
            d.due = Time.s_Time + delay;
            s_Destroys.Add(d);
        }

        static void RunDestroys()
        {
            bool any = true;
            while (any)
            {
                any = false;
                for (int i = 0; i < s_Destroys.Count; i++)
                {
                    PendingDestroy d = s_Destroys[i];
                    if (d.due <= Time.s_Time + 1e-6)
                    {
                        s_Destroys.RemoveAt(i);
                        DestroyNow(d.target);
                        any = true;
                        break;
                    }
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target.m_Destroyed)
            {
                return;
            }
            s_Dirty = true;
            GameObject go = target as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = target as Component;
            if (c == null)
            {
                target.m_Destroyed = true;
                return;
            }
            if (c is Transform)
            {
                Debug.LogError("Destroying the Transform of '" + c.name + "' is not allowed; destroy the GameObject.");
                return;
            }
            Disable(c);
            Finish(c);
            c.m_GameObject.m_Components.Remove(c);
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> objects = new List<GameObject>();
            CollectObjects(go.transform, objects);
            List<Component> all = new List<Component>();
            foreach (GameObject o in objects)
            {
                o.m_Dying = true;
                all.AddRange(o.m_Components);
            }
            foreach (Component c in all)
            {
                Disable(c);
            }
            foreach (Component c in all)
            {
                Finish(c);
            }
            foreach (GameObject o in objects)
            {
                o.m_Destroyed = true;
            }
            if (go.transform.m_Parent != null)
            {
                go.transform.m_Parent.m_Children.Remove(go.transform);
            }
        }

        static void CollectObjects(Transform t, List<GameObject> into)
        {
            into.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children)
            {
                CollectObjects(child, into);
            }
        }

        static void Disable(Component c)
        {
            if (!c.m_Live)
            {
                return;
            }
            c.m_Live = false;
            if (c is MonoBehaviour)
            {
                Invoke(c, "OnDisable", null, false);
            }
            c.OnHostEnabledChanged();
        }

        static void Finish(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopAllCoroutines(mb);
                if (c.m_Awoken)
                {
                    Invoke(c, "OnDestroy", null, false);
                }
            }
            c.OnHostDestroyed();
            c.m_Destroyed = true;
            if (c.m_Deferred)
            {
                s_PendingWake.Remove(c);
                c.m_Deferred = false;
            }
        }

        // ================= scenes =================

        internal static string SceneName(int index)
        {
            return index >= 0 && index < s_Scenes.Count ? s_Scenes[index].name : "";
        }

        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < s_Scenes.Count; i++)
            {
                if (s_Scenes[i].name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        internal static bool RequestLoad(int index, AsyncOperation op)
        {
            if (index < 0 || index >= s_Scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it is not in the build list.");
                return false;
            }
            s_PendingScene = index;
            s_PendingOp = op;
            s_PendingFrames = 0;
            return true;
        }

        static void RunSceneLoad()
        {
            if (s_PendingScene < 0)
            {
                return;
            }
            AsyncOperation op = s_PendingOp;
            if (op != null)
            {
                s_PendingFrames++;
                if (s_PendingFrames < 3)
                {
                    // Progress reads 0.3 at the end of the frame that made the request and 0.6 at
                    // the end of the next frame. The scene then loads at the end of the third
                    // frame with progress 1, whereas Unity's progress follows the real loading and
                    // stops at 0.9 while allowSceneActivation is false.
                    op.m_Progress = 0.3f * s_PendingFrames;
                    return;
                }
            }
            int index = s_PendingScene;
            s_PendingScene = -1;
            s_PendingOp = null;
            LoadNow(index);
            if (op != null)
            {
                op.m_Progress = 1f;
                op.m_IsDone = true;
            }
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_IsPrefab && !go.m_DontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            s_ActiveScene = index;
            Build(s_Scenes[index].build);
        }
    }
}
