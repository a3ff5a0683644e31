// Stand-in for Unity's UnityEngine.Input, KeyCode, Touch and TouchPhase. The host sets keys, mouse
// buttons, named buttons and touches between frames (SetKey, SetMouseButton, SetButton, SetTouches);
// the Down/Up queries report the change since the previous frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Host-set state, and the state seen by the current frame and the one before it.
        static readonly HashSet<string> s_Set = new HashSet<string>();
        static HashSet<string> s_Now = new HashSet<string>();
        static HashSet<string> s_Before = new HashSet<string>();
        static Touch[] s_Touches = new Touch[0];

        static string Key(KeyCode key)
        {
            return "k" + (int)key;
        }

        static string Mouse(int button)
        {
            return "m" + button;
        }

        static string Button(string name)
        {
            return "b" + name;
        }

        static void Set(string id, bool down)
        {
            if (down)
            {
                s_Set.Add(id);
            }
            else
            {
                s_Set.Remove(id);
            }
        }

        /// <summary>
        /// Mouse buttons are kept under ids of their own, so SetMouseButton(0, true) leaves
        /// GetKey(KeyCode.Mouse0) false and SetKey(KeyCode.Mouse0, true) doesn't press mouse button
        /// 0, unlike Unity, where both read the same button.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            Set(Key(key), down);
        }

        public static void SetMouseButton(int button, bool down)
        {
            Set(Mouse(button), down);
        }

        public static void SetButton(string buttonName, bool down)
        {
            Set(Button(buttonName), down);
        }

        public static void SetTouches(params Touch[] touches)
        {
            s_Touches = touches ?? new Touch[0];
        }

        // Frame start: what was held becomes "before", the host-set state becomes "now".
        internal static void HostBeginFrame()
        {
            s_Before = s_Now;
            s_Now = new HashSet<string>(s_Set);
        }

        internal static void HostReset()
        {
            s_Set.Clear();
            s_Now = new HashSet<string>();
            s_Before = new HashSet<string>();
            s_Touches = new Touch[0];
        }

        static bool Held(string id)
        {
            return s_Now.Contains(id);
        }

        static bool Down(string id)
        {
            return s_Now.Contains(id) && !s_Before.Contains(id);
        }

        static bool Up(string id)
        {
            return !s_Now.Contains(id) && s_Before.Contains(id);
        }

        public static bool GetKey(KeyCode key)
        {
            return Held(Key(key));
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Down(Key(key));
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Up(Key(key));
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Down(Mouse(button));
        }

        /// <summary>
        /// Any name reads false until the host sets it, unlike Unity, which throws an
        /// ArgumentException for a button that is not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName)
        {
            return Held(Button(buttonName));
        }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }
    }
}
