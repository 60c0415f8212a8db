// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (GUI, GUILayout, GUIStyle). Nothing is drawn;
// each control appends a line to the frame's record (Host.GuiLines), and Host.Press/Host.Type feed it input.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
        public float fixedHeight;
    }

    /// <summary>A layout hint such as Width(200); there is no layout, so it holds nothing.</summary>
    public sealed class GUILayoutOption
    {
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption();

        public static void BeginHorizontal(params GUILayoutOption[] options) => GuiRecorder.Begin(true);
        public static void EndHorizontal() => GuiRecorder.End();
        public static void EndScrollView() => GuiRecorder.End();

        /// <summary>Nothing scrolls, so the position comes back unchanged.</summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            GuiRecorder.Begin(false);
            return scrollPosition;
        }

        public static void Label(string text, params GUILayoutOption[] options) => GuiRecorder.Label(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GuiRecorder.Button(text);
        public static string TextField(string text, params GUILayoutOption[] options) => GuiRecorder.TextField(text);
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GuiRecorder.Toggle(value, text);

        /// <summary>Draws nothing; outside a row it parts a label from the control below it.</summary>
        public static void Space(float pixels) => GuiRecorder.Gap();
    }

    internal static class GuiRecorder
    {
        private sealed class Group
        {
            public bool row;
            public readonly List<(bool label, string text)> controls = new List<(bool, string)>();
        }

        internal static readonly List<string> presses = new List<string>();
        internal static readonly List<(string label, string text)> typed = new List<(string, string)>();
        private static readonly Stack<Group> groups = new Stack<Group>();
        private static List<string> current = new List<string>();
        private static List<string> last = new List<string>();
        private static Group previousRow;

        internal static IReadOnlyList<string> Lines => last.AsReadOnly();

        private static Group Top
        {
            get
            {
                if (groups.Count == 0)
                    groups.Push(new Group());
                return groups.Peek();
            }
        }

        internal static void BeginPass() => current = new List<string>();

        internal static void EndPass() => last = current.Count > 0 ? current : last;

        /// <summary>Each OnGUI call starts with fresh layout state and the default color, as in Unity.</summary>
        internal static void BeginCall()
        {
            groups.Clear();
            previousRow = null;
            GUI.color = Color.white;
        }

        internal static void Begin(bool row)
        {
            _ = Top;
            groups.Push(new Group { row = row });
        }

        internal static void End()
        {
            if (groups.Count <= 1)
            {
                Debug.LogError("GUI Error: You are popping more GUILayouts than you are pushing!");
                return;
            }
            var done = groups.Pop();
            if (done.row && done.controls.Count > 0)
                previousRow = done;
            Top.controls.Add((false, ""));
        }

        internal static void Gap()
        {
            if (!Top.row)
                Top.controls.Add((false, ""));
        }

        internal static void Label(string text) => Add("Label: " + text, true, text);

        internal static bool Button(string text)
        {
            Add("Button: " + text, false, text);
            return TakePress(text);
        }

        internal static bool Toggle(bool value, string text)
        {
            value ^= TakePress(text);
            Add($"Toggle: {text} = {value}", false, text);
            return value;
        }

        internal static string TextField(string text)
        {
            string owner = Owner();
            int i = typed.FindIndex(t => owner != null && t.label == owner);
            if (i >= 0)
            {
                text = typed[i].text;
                typed.RemoveAt(i);
            }
            Add(owner == null ? "TextField: " + text : $"TextField[{owner}]: {text}", false, "");
            return text;
        }

        /// <summary>
        /// The label a text field belongs to: the nearest label before it in its row; else, when the previous row
        /// held only labels, the label in the same column; outside rows, a label drawn just before it.
        /// </summary>
        private static string Owner()
        {
            var controls = Top.controls;
            if (!Top.row)
                return controls.Count > 0 && controls[^1].label ? controls[^1].text : null;
            var nearest = controls.LastOrDefault(c => c.label);
            if (nearest.label)
                return nearest.text;
            var header = previousRow?.controls;
            return header != null && header.All(c => c.label) && controls.Count < header.Count ? header[controls.Count].text : null;
        }

        private static bool TakePress(string text)
        {
            int i = presses.IndexOf(text);
            if (i >= 0)
                presses.RemoveAt(i);
            return i >= 0;
        }

        /// <summary>Records a control, with the GUI color in brackets when it is not white (e.g. " (red)").</summary>
        private static void Add(string line, bool label, string text)
        {
            var c = GUI.color;
            if (c != Color.white)
            {
                var named = new[] { ("red", Color.red), ("green", Color.green), ("blue", Color.blue), ("yellow", Color.yellow), ("black", Color.black), ("gray", Color.gray) };
                line += " (" + named.Where(n => n.Item2 == c).Select(n => n.Item1).DefaultIfEmpty(c.ToString()).First() + ")";
            }
            current.Add(line);
            Top.controls.Add((label, text));
        }

        internal static void Clear()
        {
            presses.Clear();
            typed.Clear();
            groups.Clear();
            current = new List<string>();
            last = new List<string>();
            previousRow = null;
        }
    }
}
