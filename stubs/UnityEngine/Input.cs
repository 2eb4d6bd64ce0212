// Stand-in for the engine's Input: one touch (also mouse button 0) and key presses that the host injects
// before a frame; they are seen during that frame's Step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static TouchPhase? s_injected, s_phase;
        private static bool s_held, s_holdBegins, s_releasePending;
        private static Vector2 s_position = new Vector2(Screen.width / 2f, Screen.height / 2f); // the touch is at the centre
        private static HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();

        // ---- host side ----

        // A touch in this phase during the next frame (Began also counts as mouse button 0 going down).
        public static void InjectTouch(TouchPhase phase) { s_injected = phase; }

        // A key pressed during the next frame (GetKeyDown and GetKey), released the frame after (GetKeyUp).
        public static void InjectKeyDown(KeyCode key) { s_pendingKeys.Add(key); }

        // Holding: the next frame sees the touch begin, later frames see it Stationary (mouse button 0 held)
        // until SetHeld(false), whose next frame sees it end.
        public static void SetHeld(bool held)
        {
            if (held == s_held) return;
            s_held = held;
            s_holdBegins = held;
            s_releasePending = !held;
        }

        internal static void BeginFrame()
        {
            TouchPhase? phase = null;
            if (s_held) phase = s_holdBegins ? TouchPhase.Began : TouchPhase.Stationary;
            else if (s_releasePending) phase = TouchPhase.Ended;
            if (s_injected.HasValue) phase = s_injected;
            s_phase = phase;
            s_holdBegins = s_releasePending = false;
            s_injected = null;
            HashSet<KeyCode> up = s_keysUp;
            s_keysUp = s_keysDown;
            s_keysDown = s_pendingKeys;
            s_pendingKeys = up;
            s_pendingKeys.Clear();
        }

        internal static void EndFrame() { s_phase = null; }

        internal static void Reset()
        {
            s_injected = s_phase = null;
            s_held = s_holdBegins = s_releasePending = false;
            s_position = new Vector2(Screen.width / 2f, Screen.height / 2f);
            s_pendingKeys.Clear(); s_keysDown.Clear(); s_keysUp.Clear();
        }

        // ---- engine API ----

        public static int touchCount => s_phase.HasValue ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0, position = s_position, deltaTime = Time.deltaTime, tapCount = 1, phase = s_phase.Value };
        }

        public static Vector3 mousePosition => s_position;

        public static bool GetMouseButtonDown(int button) => button == 0 && s_phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && (s_phase == TouchPhase.Ended || s_phase == TouchPhase.Canceled);
        public static bool GetMouseButton(int button) =>
            button == 0 && (s_phase == TouchPhase.Began || s_phase == TouchPhase.Moved || s_phase == TouchPhase.Stationary);

        public static bool GetKeyDown(KeyCode key) => s_keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => s_keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_keysUp.Contains(key);
    }
}
