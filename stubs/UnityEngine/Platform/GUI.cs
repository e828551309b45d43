// Stand-in for Unity's immediate-mode GUI, GUILayout, GUIStyle and Gizmos (own code, not the
// engine's): nothing is drawn; calls return their defaults (a window keeps its rect, a selection
// grid keeps the given choice).
using System;

namespace UnityEngine
{
    [Serializable]
    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(string name) { this.name = name; }

        public string name { get; set; } = "";

        public static implicit operator GUIStyle(string name) { return new GUIStyle(name); }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
        public static void DragWindow(Rect position) { }
        public static void Label(Rect position, string text) { }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return selected; }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
        public static void EndArea() { }
        public static void Space(float pixels) { }
        public static void Label(string text, GUIStyle style) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
