// Engine stand-in (not Unity): IMGUI (GUI, GUILayout, styles, skin, Event, TextEditor) that draws nothing (a Label's text is kept for the frame's EngineLoop.GuiLabels); TextField takes text fed by EngineLoop; Window runs its function at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
        DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15, ContextClick = 16
    }
    [Flags] public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextClipping { Overflow = 0, Clip = 1 }
    public enum ImagePosition { ImageLeft = 0, ImageAbove = 1, ImageOnly = 2, TextOnly = 3 }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public class Event
    {
        internal static Event s_current;
        public static Event current { get { return s_current; } set { s_current = value; } }
        public EventType type { get; set; }
        /// <summary>
        /// Unlike Unity, where rawType keeps the event's original type after Use, this stub reads
        /// type, so after Use both give Used.
        /// </summary>
        public EventType rawType { get { return type; } }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public EventModifiers modifiers { get; set; }
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public int button { get; set; }
        public int clickCount { get; set; }
        public string commandName { get; set; } = "";
        public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
        public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
        public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }
        public bool command { get { return (modifiers & EventModifiers.Command) != 0; } }
        public bool functionKey { get { return (modifiers & EventModifiers.FunctionKey) != 0; } }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; } }
        public void Use() { type = EventType.Used; }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
        public Rect Add(Rect r) { return new Rect(r.x - left, r.y - top, r.width + horizontal, r.height + vertical); }
        public Rect Remove(Rect r) { return new Rect(r.x + left, r.y + top, r.width - horizontal, r.height - vertical); }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        /// <summary>
        /// These font values are fixed rules, not read from a font. dynamic is always true, ascent
        /// equals fontSize and lineHeight is fontSize plus 2. Unity takes them from the loaded
        /// font.
        /// </summary>
        public bool dynamic { get { return true; } }
        public int fontSize { get; set; } = 16;
        public int ascent { get { return fontSize; } }
        public int lineHeight { get { return fontSize + 2; } }
        public string[] fontNames { get; set; } = new string[0];
        public static event Action<Font> textureRebuilt;
        /// <summary>
        /// HasCharacter is true for every character in this stub, while Unity checks the font's
        /// glyphs.
        /// </summary>
        public bool HasCharacter(char c) { return true; }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname) { fontSize = size }; }
        /// <summary>
        /// This stub always returns an empty array, where Unity lists the fonts installed on the
        /// operating system.
        /// </summary>
        public static string[] GetOSInstalledFontNames() { return new string[0]; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            wordWrap = other.wordWrap; richText = other.richText; clipping = other.clipping; imagePosition = other.imagePosition;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
            contentOffset = other.contentOffset;
            normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
            onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive); onFocused = Copy(other.onFocused);
            padding = CopyOffset(other.padding); margin = CopyOffset(other.margin); border = CopyOffset(other.border); overflow = CopyOffset(other.overflow);
        }
        static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { textColor = s.textColor, background = s.background }; }
        static RectOffset CopyOffset(RectOffset o) { return new RectOffset(o.left, o.right, o.top, o.bottom); }
        public static GUIStyle none { get { return new GUIStyle(); } }

        public string name { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public TextClipping clipping { get; set; }
        public ImagePosition imagePosition { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; } = true;
        public bool stretchHeight { get; set; }
        public Vector2 contentOffset { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public GUIStyleState onHover { get; set; } = new GUIStyleState();
        public GUIStyleState onActive { get; set; } = new GUIStyleState();
        public GUIStyleState onFocused { get; set; } = new GUIStyleState();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset overflow { get; set; } = new RectOffset();
        /// <summary>
        /// Line height here is fontSize (13 when unset) plus 3, not a font metric as in Unity. For
        /// example, fontSize 0 gives 16.
        /// </summary>
        public float lineHeight { get { return (fontSize > 0 ? fontSize : 13) + 3; } }

        // Size from the text: lines times line height, longest line times about 0.6 of the font size per character.
        public Vector2 CalcSize(GUIContent content)
        {
            var lines = (content == null || content.text == null ? "" : content.text).Split('\n');
            float charW = (fontSize > 0 ? fontSize : 13) * 0.6f;
            float w = lines.Max(l => l.Length) * charW + padding.horizontal;
            float h = lines.Length * lineHeight + padding.vertical;
            if (content != null && content.image != null) { w += content.image.width; h = Math.Max(h, content.image.height); }
            return new Vector2(fixedWidth > 0 ? fixedWidth : w, fixedHeight > 0 ? fixedHeight : h);
        }
        /// <summary>
        /// Wrapped height is estimated by cutting the unwrapped width into equal lines, not by
        /// breaking at words as Unity does. With wordWrap on, an unwrapped width of 300 and a width
        /// of 100 give ceil(3) = 3 lines, times lineHeight, plus vertical padding.
        /// </summary>
        public float CalcHeight(GUIContent content, float width)
        {
            var s = CalcSize(content);
            if (!wordWrap || width <= 0 || s.x <= width) return s.y;
            return (float)Math.Ceiling(s.x / width) * lineHeight + padding.vertical;
        }
        public override string ToString() { return "GUIStyle '" + name + "'"; }
    }

    public class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
        public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip ?? ""; }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text ?? ""; this.image = image; this.tooltip = tooltip ?? ""; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
        public static GUIContent none { get { return new GUIContent(""); } }
    }

    public sealed class GUISettings
    {
        public bool doubleClickSelectsWord { get; set; } = true;
        public bool tripleClickSelectsLine { get; set; } = true;
        public Color cursorColor { get; set; } = Color.white;
        public float cursorFlashSpeed { get; set; }
        public Color selectionColor { get; set; } = Color.blue;
    }

    public sealed class GUISkin : ScriptableObject
    {
        static GUIStyle S(string n) { return new GUIStyle { name = n, normal = new GUIStyleState { textColor = Color.white } }; }
        public Font font { get; set; }
        public GUIStyle box { get; set; } = S("box");
        public GUIStyle label { get; set; } = S("label");
        public GUIStyle textField { get; set; } = S("textfield");
        public GUIStyle textArea { get; set; } = S("textarea");
        public GUIStyle button { get; set; } = S("button");
        public GUIStyle toggle { get; set; } = S("toggle");
        public GUIStyle window { get; set; } = S("window");
        public GUIStyle horizontalSlider { get; set; } = S("horizontalslider");
        public GUIStyle horizontalSliderThumb { get; set; } = S("horizontalsliderthumb");
        public GUIStyle verticalSlider { get; set; } = S("verticalslider");
        public GUIStyle verticalSliderThumb { get; set; } = S("verticalsliderthumb");
        public GUIStyle horizontalScrollbar { get; set; } = S("horizontalscrollbar");
        public GUIStyle horizontalScrollbarThumb { get; set; } = S("horizontalscrollbarthumb");
        public GUIStyle verticalScrollbar { get; set; } = S("verticalscrollbar");
        public GUIStyle verticalScrollbarThumb { get; set; } = S("verticalscrollbarthumb");
        public GUIStyle scrollView { get; set; } = S("scrollview");
        public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];
        public GUISettings settings { get; } = new GUISettings();
    }

    /// <summary>
    /// Unlike Unity, which reads and writes the operating system clipboard, this stub keeps the
    /// copy buffer as an in-memory string.
    /// </summary>
    public static class GUIUtility { public static string systemCopyBuffer { get; set; } = ""; }

    public class TextEditor
    {
        public GUIContent content { get; set; } = new GUIContent();
        public string text { get { return content.text; } set { content.text = value ?? ""; } }
        public Rect position { get; set; }
        public int cursorIndex { get; set; }
        public int selectIndex { get; set; }
        public int pos { get { return cursorIndex; } set { cursorIndex = value; } }
        public int selectPos { get { return selectIndex; } set { selectIndex = value; } }
        public bool multiline { get; set; }
        public bool hasSelection { get { return cursorIndex != selectIndex; } }
        public string SelectedText
        {
            get
            {
                int a = Math.Max(0, Math.Min(cursorIndex, selectIndex)), b = Math.Min(text.Length, Math.Max(cursorIndex, selectIndex));
                return b > a ? text.Substring(a, b - a) : "";
            }
        }
        public void OnFocus() { SelectAll(); }
        public void OnLostFocus() { }
        public void SelectAll() { cursorIndex = 0; selectIndex = text.Length; }
        public void Copy() { if (hasSelection) GUIUtility.systemCopyBuffer = SelectedText; }
    }

    public static class GUI
    {
        static GUISkin s_skin;
        public static GUISkin skin { get { return s_skin ?? (s_skin = new GUISkin()); } set { s_skin = value; } }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static string tooltip { get; set; } = "";

        static string T(GUIContent c) { return c == null ? "" : c.text; }

        /// <summary>
        /// Labels draw nothing. The string and GUIContent overloads record their text, and the
        /// Texture overloads record nothing.
        /// </summary>
        public static void Label(Rect position, string text) { EngineLoop.guiLabels.Add(text); }
        public static void Label(Rect position, Texture image) { }
        public static void Label(Rect position, GUIContent content) { EngineLoop.guiLabels.Add(content.text); }
        public static void Label(Rect position, string text, GUIStyle style) { EngineLoop.guiLabels.Add(text); }
        public static void Label(Rect position, Texture image, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { EngineLoop.guiLabels.Add(content.text); }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, Texture image) { }
        public static void Box(Rect position, GUIContent content) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { }
        /// <summary>
        /// Buttons always return false in this stub, so no click is ever reported, unlike Unity,
        /// which returns true on the frame the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, Texture image) { return false; }
        public static bool Button(Rect position, GUIContent content) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return false; }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return false; }
        /// <summary>
        /// Unlike Unity, which applies keyboard edits and sets GUI.changed when the text changes,
        /// these return the text given once to SetNextTextField, or else the passed text unchanged,
        /// and never set GUI.changed.
        /// </summary>
        public static string TextField(Rect position, string text) { return EngineLoop.TakeTextField(text); }
        public static string TextField(Rect position, string text, int maxLength) { return Clip(EngineLoop.TakeTextField(text), maxLength); }
        public static string TextField(Rect position, string text, GUIStyle style) { return EngineLoop.TakeTextField(text); }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Clip(EngineLoop.TakeTextField(text), maxLength); }
        static string Clip(string s, int max) { return s != null && max > 0 && s.Length > max ? s.Substring(0, max) : s; }
        /// <summary>
        /// Toggles always return the value passed in, so they never flip on a click as Unity's do.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text) { return value; }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return value; }
        public static bool Toggle(Rect position, bool value, GUIContent content) { return value; }
        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return value; }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend) { }
        public static void BeginGroup(Rect position) { }
        public static void BeginGroup(Rect position, string text) { }
        public static void BeginGroup(Rect position, GUIStyle style) { }
        public static void BeginGroup(Rect position, GUIContent content, GUIStyle style) { }
        public static void EndGroup() { }
        /// <summary>
        /// The scroll position always comes back unchanged, since no scrollbar or wheel input moves
        /// it as in Unity.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return scrollPosition; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return scrollPosition; }
        public static void EndScrollView() { }
        public delegate void WindowFunction(int id);
        /// <summary>
        /// Unity calls window functions later in its own pass and returns the moved rect. Here func
        /// runs inside the call and the rect comes back unchanged.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { func(id); return clientRect; }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static void EndScrollView(bool handleScrollWheel) { }
    }

}
