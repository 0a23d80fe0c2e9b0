// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI, GUILayout, GUIStyle, GUISkin, GUIContent): draws nothing, no button is ever pressed.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextClipping { Overflow, Clip }

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal => left + right;
		public int vertical => top + bottom;
	}
	public class GUIStyleState { public Color textColor { get; set; } = Color.black; public Texture2D background { get; set; } }
	public class GUIStyle
	{
		public GUIStyle() { }
		/// <summary>
		/// Copies only the font, layout and normal text colour settings, leaving margin, padding,
		/// border, name and the other states at defaults, unlike Unity, which copies every setting.
		/// </summary>
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText;
			stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			normal.textColor = other.normal.textColor;
		}
		public string name { get; set; } = "";
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public Font font { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public bool richText { get; set; }
		public TextClipping clipping { get; set; }
		public bool stretchWidth { get; set; }
		public bool stretchHeight { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public RectOffset margin { get; set; } = new RectOffset();
		public RectOffset padding { get; set; } = new RectOffset();
		public RectOffset border { get; set; } = new RectOffset();
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
		public GUIStyleState focused { get; set; } = new GUIStyleState();
		public static GUIStyle none => new GUIStyle();
		/// <summary>
		/// Size is a guess from character count times font size, unlike Unity, which measures the
		/// text with the style's font.
		/// </summary>
		public Vector2 CalcSize(GUIContent content) => new Vector2((content?.text?.Length ?? 0) * fontSize * 0.6f, fontSize * 1.2f);
		public float CalcHeight(GUIContent content, float width) => fontSize * 1.2f;
		/// <summary>
		/// Only sets the name on a fresh style, unlike Unity, which looks the name up in the
		/// current skin.
		/// </summary>
		public static implicit operator GUIStyle(string str) => new GUIStyle { name = str };
	}
	public class GUIContent
	{
		public string text { get; set; } = "";
		public Texture image { get; set; }
		public string tooltip { get; set; } = "";
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public static GUIContent none => new GUIContent();
	}
	public class GUISkin : Object
	{
		public Font font { get; set; }
		public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
		public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
		public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
		public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
		public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
		public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
		public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
		public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
		public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
	}
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static bool changed { get; set; }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
		/// <summary>
		/// Always false, unlike Unity, which returns true on the frame the button is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) => false;
		public static bool Button(Rect position, string text, GUIStyle style) => false;
		public static bool Button(Rect position, Texture image) => false;
		/// <summary>
		/// Returns the text unchanged, unlike Unity, which returns what the user typed.
		/// </summary>
		public static string TextField(Rect position, string text) => text;
		public static string TextField(Rect position, string text, GUIStyle style) => text;
		public static string TextArea(Rect position, string text) => text;
		public static bool Toggle(Rect position, bool value, string text) => value;
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
		/// <summary>
		/// Never calls func and returns clientRect as given, unlike Unity, which runs the window
		/// function and returns the possibly moved rectangle.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
		public delegate void WindowFunction(int id);
		public static void FocusControl(string name) { }
	}

	public static class GUILayout
	{
		/// <summary>
		/// Every option factory returns this one shared object and ignores its argument, unlike
		/// Unity, whose options carry their values.
		/// </summary>
		static readonly GUILayoutOption option = new GUILayoutOption();
		public static GUILayoutOption Width(float width) => option;
		public static GUILayoutOption Height(float height) => option;
		public static GUILayoutOption MinWidth(float minWidth) => option;
		public static GUILayoutOption MaxWidth(float maxWidth) => option;
		public static GUILayoutOption MinHeight(float minHeight) => option;
		public static GUILayoutOption MaxHeight(float maxHeight) => option;
		public static GUILayoutOption ExpandWidth(bool expand) => option;
		public static GUILayoutOption ExpandHeight(bool expand) => option;
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) => false;
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => false;
		public static bool Button(Texture image, params GUILayoutOption[] options) => false;
		public static string TextField(string text, params GUILayoutOption[] options) => text;
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => text;
		public static string TextArea(string text, params GUILayoutOption[] options) => text;
		public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) => text;
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) => scrollPosition;
		public static void EndScrollView() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
	}
}
