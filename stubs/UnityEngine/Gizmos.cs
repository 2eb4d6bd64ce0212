// Stand-in for the engine's Gizmos and GUILayout: nothing is shown; what is drawn is recorded for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct GizmoItem
    {
        public string kind;     // "Line" (from, to) or "Cube" (center, size)
        public Vector3 from;
        public Vector3 to;
        public Color color;
        public override string ToString() => kind + " " + from + " " + to + " " + color;
    }

    public static class Gizmos
    {
        public static readonly List<GizmoItem> Recorded = new List<GizmoItem>();
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) => Recorded.Add(new GizmoItem { kind = "Line", from = from, to = to, color = color });
        public static void DrawCube(Vector3 center, Vector3 size) => Recorded.Add(new GizmoItem { kind = "Cube", from = center, to = size, color = color });
    }

    // Immediate-mode GUI, run once a frame after LateUpdate (OnGUI). Recorded holds this frame's items;
    // a button reports a click when the host pressed it (Press) before the frame.
    public static class GUILayout
    {
        public static readonly List<string> Recorded = new List<string>();
        private static readonly HashSet<string> s_pressed = new HashSet<string>(), s_pressing = new HashSet<string>();

        public static void Press(string buttonText) { s_pressed.Add(buttonText); }

        public static void Space(float pixels) { Recorded.Add("Space " + pixels); }

        public static bool Button(string text)
        {
            Recorded.Add("Button " + text);
            return s_pressing.Contains(text);
        }

        internal static void BeginPass()
        {
            Recorded.Clear();
            s_pressing.Clear();
            s_pressing.UnionWith(s_pressed);
            s_pressed.Clear();
        }

        internal static void EndPass() { s_pressing.Clear(); }
    }
}
