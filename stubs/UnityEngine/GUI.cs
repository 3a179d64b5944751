// Stand-in for the Unity engine's immediate-mode GUI. Nothing is drawn: each pass records its
// controls as text lines in draw order (StandIn.Gui.Screen), and the console's click, pick, type
// and slide commands make the next pass's matching control return what a user's input would.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text = string.Empty;
        public Texture image;
        public string tooltip = string.Empty;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image) { this.image = image; }
    }

    public class GUIStyle
    {
        public Font font;
        public string name = string.Empty;
    }

    public class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle();
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle textField = new GUIStyle();
        public GUIStyle horizontalSlider = new GUIStyle();
        public GUIStyle horizontalSliderThumb = new GUIStyle();
        public GUIStyle[] customStyles = new GUIStyle[0];
    }

    public static class GUI
    {
        public static bool enabled = true;
        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static Color backgroundColor = Color.white;
        public static GUISkin skin = new GUISkin();
        public static int depth;
        public static string tooltip = string.Empty;

        public static void Label(Rect position, string text) { Label(position, new GUIContent(text), null); }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
        public static void Label(Rect position, Texture image) { Label(position, new GUIContent(image), null); }
        /// <summary>
        /// The style argument is ignored by every Label, Box and Button overload here, while Unity
        /// draws the control with that style.
        /// </summary>
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Gui.Draw("label", position, content, false); }

        public static void Box(Rect position, string text) { Box(position, new GUIContent(text), null); }
        public static void Box(Rect position, string text, GUIStyle style) { Box(position, new GUIContent(text), style); }
        public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, new GUIContent(image), style); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { Gui.Draw("box", position, content, false); }

        /// <summary>
        /// Nothing is drawn or recorded here, so a texture drawn this way never shows up in
        /// Gui.Screen, unlike Unity, which draws it.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }

        public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), null); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Gui.Draw("button", position, content, true); }

        /// <summary>
        /// This returns true once per matching click command, like Button, whereas Unity's
        /// RepeatButton returns true on every pass while the mouse is held on it.
        /// </summary>
        public static bool RepeatButton(Rect position, string text, GUIStyle style) { return Gui.Draw("repeat button", position, new GUIContent(text), true); }

        public static string TextField(Rect position, string text) { return TextField(position, text, -1, null); }
        public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
        public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, null); }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            string typed = Gui.Field(position, text ?? string.Empty);
            return maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            return HorizontalSlider(position, value, leftValue, rightValue, null, null);
        }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            // The slider and thumb styles are ignored, while Unity draws the slider with them.
            return Gui.Slider(position, value, leftValue, rightValue);
        }

        public static int Toolbar(Rect position, int selected, string[] texts) { return Toolbar(position, selected, texts, null); }
        public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style) { return Gui.Choice("toolbar", position, selected, texts); }
        public static int Toolbar(Rect position, int selected, GUIContent[] contents, GUIStyle style)
        {
            return Gui.Choice("toolbar", position, selected, Array.ConvertAll(contents, c => c.text));
        }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return SelectionGrid(position, selected, texts, xCount, null); }
        /// <summary>
        /// xCount is ignored and the choices are recorded as one row, while Unity lays the buttons
        /// out in xCount columns.
        /// </summary>
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) { return Gui.Choice("grid", position, selected, texts); }

        public static void BeginGroup(Rect position) { Gui.Push(position, Vector2.zero); }
        public static void EndGroup() { Gui.Pop(); }
        /// <summary>The scroll position comes back kept within the content, as the engine keeps it.</summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Math.Max(0, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Math.Max(0, viewRect.height - position.height));
            Gui.Scroll(position, scrollPosition);
            return scrollPosition;
        }
        public static void EndScrollView() { Gui.Pop(); }

        /// <summary>
        /// The name is dropped, so FocusControl has nothing to find; Unity names the next control
        /// with it.
        /// </summary>
        public static void SetNextControlName(string name) { }
        /// <summary>
        /// This does nothing, unlike Unity, which moves keyboard focus to the named control.
        /// </summary>
        public static void FocusControl(string name) { }

        /// <summary>Each script's OnGUI starts with the default state, as in the engine.</summary>
        internal static void ResetState()
        {
            enabled = true;
            color = contentColor = backgroundColor = Color.white;
            depth = 0;
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The GUI recorder: the last pass's screen as text, and the console's pending input.</summary>
    public static class Gui
    {
        struct Area { public float x, y; public Rect clip; }

        static readonly List<string> lines = new List<string>();
        static List<string> screen = new List<string>();
        static readonly Stack<Area> areas = new Stack<Area>();
        static int fields, sliders, choices, scrolls, clickSeen;
        static string clickText; static int clickIndex;
        static int pickIndex = -1; static string pickText;
        static int typeIndex = -1; static string typeText;
        static int slideIndex = -1; static float slideValue;

        /// <summary>The controls the last GUI pass drew, one line each, in draw order.</summary>
        public static IList<string> Screen { get { return screen.AsReadOnly(); } }

        public static void Click(string text, int index) { clickText = text; clickIndex = index; }
        public static void Pick(int index, string text) { pickIndex = index; pickText = text; }
        public static void Type(int index, string text) { typeIndex = index; typeText = text; }
        public static void Slide(int index, float value) { slideIndex = index; slideValue = value; }

        internal static void BeginPass()
        {
            lines.Clear();
            fields = sliders = choices = scrolls = clickSeen = 0;
            GUI.tooltip = string.Empty;
        }

        internal static void BeginScript()
        {
            areas.Clear();
            areas.Push(new Area { clip = new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height) });
            GUI.ResetState();
        }

        /// <summary>Ends a pass; input that found no control is reported and dropped.</summary>
        internal static void EndPass()
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(GUIText)))
                if (((GUIText)o).enabled) lines.Add("text: " + Text(((GUIText)o).text));
            screen = new List<string>(lines);
            if (clickText != null) Engine.Output("no enabled button \"" + clickText + "\" on the screen");
            if (pickIndex >= 0) Engine.Output("no toolbar or grid " + pickIndex + " with \"" + pickText + "\"");
            if (typeIndex >= 0) Engine.Output("no text field " + typeIndex);
            if (slideIndex >= 0) Engine.Output("no slider " + slideIndex);
            clickText = pickText = typeText = null;
            pickIndex = typeIndex = slideIndex = -1;
        }

        internal static void Push(Rect position, Vector2 scroll)
        {
            Area outer = areas.Peek();
            float x = outer.x + position.x, y = outer.y + position.y;
            float left = Math.Max(x, outer.clip.x), top = Math.Max(y, outer.clip.y);
            float right = Math.Min(x + position.width, outer.clip.xMax), bottom = Math.Min(y + position.height, outer.clip.yMax);
            areas.Push(new Area { x = x - scroll.x, y = y - scroll.y, clip = new Rect(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top)) });
        }
        internal static void Pop() { if (areas.Count > 1) areas.Pop(); }

        internal static void Scroll(Rect position, Vector2 scroll)
        {
            lines.Add("scroll " + scrolls++ + ": " + Number(scroll.x) + ", " + Number(scroll.y));
            Push(position, scroll);
        }

        /// <summary>A multi-line text prints its lines indented under the first; blank ones are left out.</summary>
        static string Text(string text)
        {
            string[] parts = (text ?? string.Empty).Replace("\r", string.Empty).Split('\n');
            List<string> shown = new List<string>();
            foreach (string part in parts) if (part.Trim().Length > 0 || shown.Count == 0) shown.Add(part);
            return string.Join("\n  ", shown);
        }

        static bool Hovered(Rect r)
        {
            Area a = areas.Peek();
            Vector3 m = Input.mousePosition;
            Vector2 p = new Vector2(m.x, UnityEngine.Screen.height - m.y);
            return new Rect(a.x + r.x, a.y + r.y, r.width, r.height).Contains(p) && a.clip.Contains(p);
        }

        /// <summary>Records a label, box or button; a button returns true when a click was asked for
        /// it.</summary>
        internal static bool Draw(string kind, Rect position, GUIContent content, bool clickable)
        {
            string text = content.text;
            if (string.IsNullOrEmpty(text) && content.image != null)
            {
                Area a = areas.Peek();
                float visible = Math.Max(0, Math.Min(a.x + position.xMax, a.clip.xMax) - Math.Max(a.x + position.x, a.clip.x));
                text = "[image " + content.image.name + " " + Math.Round(visible) + "x" + Math.Round(position.height) + "]";
            }
            if (!string.IsNullOrEmpty(content.tooltip) && Hovered(position)) GUI.tooltip = content.tooltip;
            Color tint = GUI.contentColor;
            string colour = tint.r == 1 && tint.g == 1 && tint.b == 1 ? string.Empty : " (colour " + tint + ")";
            lines.Add(kind + ": " + Text(text) + colour + (clickable && !GUI.enabled ? " (disabled)" : string.Empty));
            if (!clickable || !GUI.enabled || clickText == null || clickText != content.text) return false;
            if (clickSeen++ != clickIndex) return false;
            clickText = null;
            return true;
        }

        internal static string Field(Rect position, string text)
        {
            int index = fields++;
            if (index == typeIndex && GUI.enabled) { text = typeText; typeIndex = -1; }
            lines.Add("field " + index + ": " + Text(text) + (GUI.enabled ? string.Empty : " (disabled)"));
            return text;
        }

        internal static float Slider(Rect position, float value, float left, float right)
        {
            int index = sliders++;
            if (index == slideIndex && GUI.enabled) { value = Mathf.Clamp(slideValue, Math.Min(left, right), Math.Max(left, right)); slideIndex = -1; }
            lines.Add("slider " + index + ": " + Number(value) + " (" + Number(left) + "-" + Number(right) + ")" + (GUI.enabled ? string.Empty : " (disabled)"));
            return value;
        }

        static string Number(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

        internal static int Choice(string kind, Rect position, int selected, string[] texts)
        {
            int index = choices++;
            if (index == pickIndex && GUI.enabled)
            {
                int at = Array.IndexOf(texts, pickText);
                if (at >= 0) { selected = at; pickIndex = -1; }
            }
            string[] shown = new string[texts.Length];
            for (int i = 0; i < texts.Length; i++) shown[i] = i == selected ? "[" + texts[i] + "]" : texts[i];
            lines.Add(kind + " " + index + ": " + string.Join(" | ", shown) + (GUI.enabled ? string.Empty : " (disabled)"));
            return selected;
        }
    }
}
