// Stand-in for the game engine's immediate-mode GUI (GUI, GUILayout, GUISkin). Each call records what it draws, so that
// the start can show it; a Button answers true once after the start clicked its label, a TextField answers what was typed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUISkin : Object { }
    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static GUISkin skin;
        /// <summary>What OnGUI drew last frame: ("label"|"button"|"field", text).</summary>
        public static List<(string kind, string text)> Drawn { get; private set; } = new List<(string, string)>();
        static List<(string, string)> drawing = new List<(string, string)>();
        static readonly Queue<(string, int)> clicks = new Queue<(string, int)>();
        static string click;
        static int clickNth;
        static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
        static int fieldIndex;

        /// <summary>Clicks the nth button (1 is the first drawn) with that label in the next frame.</summary>
        public static void Click(string label, int nth = 1) => clicks.Enqueue((label, nth));
        /// <summary>Types text into the text field at that place (0 is the first drawn) in the next frame.</summary>
        public static void Type(int field, string text) => typed[field] = text;

        internal static void BeginFrame()
        {
            drawing = new List<(string, string)>();
            (click, clickNth) = clicks.Count > 0 ? clicks.Dequeue() : (null, 0);
            fieldIndex = 0;
        }
        internal static void EndFrame() { Drawn = drawing; typed.Clear(); }
        internal static void Reset() { Drawn.Clear(); clicks.Clear(); typed.Clear(); skin = null; }

        internal static void Record(string kind, string text) => drawing.Add((kind, text));
        internal static bool Pressed(string text)
        {
            Record("button", text);
            if (click != text || --clickNth > 0) return false;
            click = null;
            return true;
        }
        internal static string Field(string text)
        {
            int index = fieldIndex++;
            if (typed.TryGetValue(index, out var t)) text = t;
            Record("field", text);
            return text;
        }

        public static void Label(Rect position, string text) => Record("label", text);
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Record("label", text);
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Pressed(text);
        public static string TextField(string text, params GUILayoutOption[] options) => GUI.Field(text);
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption();
        public static GUILayoutOption MaxHeight(float maxHeight) => new GUILayoutOption();
    }
}
