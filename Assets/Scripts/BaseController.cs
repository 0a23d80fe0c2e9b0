/*
 * Builds an immediate-mode (OnGUI) test panel whose sizes scale with screen density, and exposes
 * button-click hooks that a subclass fills in. Awake scales every layout size once; then each
 * OnGUI pass calls DrawView, which lays out the fields, labels and buttons through the Draw
 * helpers. Each helper creates its GUIStyle the first time it runs and reuses it after that. When
 * a button is pressed, DrawView calls the matching delegate if a subclass has assigned one. The
 * text fields are shared with subclasses: the subclass writes results into them, and the next GUI
 * pass displays them.
 */
using UnityEngine;

public class BaseController : MonoBehaviour {

	/// <summary>
	/// Prefix for debugText; after the third init click debugText reads "Click!!! 3".
	/// </summary>
	protected const string DefaultText = "Click!!! ";

	/// <summary>
	/// These sizes start in units for a 160 dpi screen and are converted to pixels only once, in
	/// Awake.
	/// </summary>
	protected int mainWindowMargin = 15;
	/// <summary>
	/// Set in Awake to the screen width minus a margin on each side, so it does not follow later
	/// changes to Screen.width.
	/// </summary>
	protected int mainWindowWidth;
	protected int mainWindowFullWidth;
	protected int sectionMarginTop = 20;
	protected int contentMarginTop = 10;
	protected int buttonMarginTop = 15;
	protected int buttonHeight = 48;
	protected int textFieldHeight = 30;
	protected int textAreaHeight = 54;
	protected int titleFontSize = 18;
	protected int defaultFontSize = 15;
	protected bool isSandboxMode = false;

	protected GUIStyle labelStyle;
	/// <summary>
	/// DrawView invokes each delegate only when it is non-null, so buttons do nothing until a
	/// subclass assigns a handler.
	/// </summary>
	protected delegate void OnClickButtonDelegate();
	protected OnClickButtonDelegate onClickInitButton;
	protected OnClickButtonDelegate onClickLoginButton;
	protected OnClickButtonDelegate onClickGuestLoginButton;
	protected OnClickButtonDelegate onClickAutoLoginButton;
	protected OnClickButtonDelegate onClickLogoutButton;
	protected OnClickButtonDelegate onClickCheckLoginStatusButton;
	protected OnClickButtonDelegate onClickBindAccountButton;
	protected delegate void OnClickToggleButtonDelegate(bool isOn);
	protected OnClickToggleButtonDelegate onClickSandboxButton;


	protected GUIStyle buttonStyle;
	protected GUIStyle textFieldStyle;
	protected GUIStyle textAreaStyle;
	protected GUIStyle inlineButtonStyle;
	protected GUIStyle inlineLabelStyle;

	protected int clickCount = 0;

	/// <summary>
	/// Shared with subclasses: DrawView shows these, and subclass callbacks overwrite them.
	/// </summary>
	protected string textPartnerCode = string.Empty;
	protected string textAction = string.Empty;
	protected string textUserId = string.Empty;
	protected string textAuthToken = string.Empty;
	protected string textAuthMessage = string.Empty;

	protected Vector2 scrollPosition = Vector2.zero;
	protected string debugText = "Nothing";

	/// <summary>
	/// Scales every size by dpi/160 and rounds it; at 320 dpi the factor is 2, so buttonHeight 48
	/// becomes 96 and the margin 15 becomes 30. If Screen.dpi reports 0, every scaled size becomes
	/// 0.
	/// </summary>
	protected virtual void Awake(){
		float factor = Screen.dpi / 160f;
		mainWindowMargin = (int)Mathf.Round (mainWindowMargin * factor);
		sectionMarginTop = (int)Mathf.Round (sectionMarginTop * factor);
		contentMarginTop = (int)Mathf.Round (contentMarginTop * factor);
		buttonMarginTop = (int)Mathf.Round (buttonMarginTop * factor);
		buttonHeight = (int)Mathf.Round (buttonHeight * factor);
		textAreaHeight = (int)Mathf.Round (textAreaHeight * factor);
		textFieldHeight = (int)Mathf.Round (textFieldHeight * factor);
		titleFontSize = (int)Mathf.Round (titleFontSize * factor);
		defaultFontSize = (int)Mathf.Round (defaultFontSize * factor);
		// With a 1080-pixel screen and a margin of 30, content is capped at 1020 pixels wide.
		mainWindowWidth = Screen.width - mainWindowMargin * 2;
		mainWindowFullWidth = Screen.width;
	}

	/// <summary>
	/// GUI.skin may only be read inside OnGUI, so the style is built on the first draw rather than
	/// in Awake.
	/// </summary>
	protected void DrawLabel(string text){
		if (labelStyle == null) {
			labelStyle = new GUIStyle (GUI.skin.label);
			labelStyle.margin = new RectOffset (mainWindowMargin, mainWindowMargin, contentMarginTop, 0);
			labelStyle.stretchHeight = true;
			labelStyle.stretchWidth = false;
			labelStyle.wordWrap = true;
			labelStyle.alignment = TextAnchor.UpperLeft;
			labelStyle.normal.textColor = Color.blue;
			labelStyle.fontSize = defaultFontSize;
		}
	
		GUILayout.Label (text, labelStyle, GUILayout.MaxWidth (mainWindowWidth));
	}

	/// <summary>
	/// Editable field; the ref string is both what is displayed and where the user's edits land on
	/// each GUI pass.
	/// </summary>
	protected void DrawLabelAndTextField(string labelText, ref string textFieldRefText){
		if (textFieldStyle == null) {
			textFieldStyle = new GUIStyle (GUI.skin.textField);
			textFieldStyle.margin = new RectOffset(mainWindowMargin, mainWindowMargin, contentMarginTop, 0);
			textFieldStyle.fontSize = defaultFontSize;
		}
		GUILayout.BeginVertical ();
		DrawLabel (labelText);
		textFieldRefText = GUILayout.TextField (textFieldRefText, textFieldStyle,
			GUILayout.MinHeight (textFieldHeight),
			GUILayout.MaxWidth (mainWindowWidth));
		GUILayout.EndVertical ();
	}

	/// <summary>
	/// Must be called from OnGUI. Every Begin call here is paired with an End call, and removing
	/// one breaks GUILayout's layout stack.
	/// </summary>
	protected void DrawView(){
		GUILayout.BeginVertical ();
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {

				// Adds the finger's vertical drag to the scroll offset, so dragging upward scrolls
				// the content down the list.
				scrollPosition.y += Input.GetTouch(0).deltaPosition.y;
			}
		}
		scrollPosition = GUILayout.BeginScrollView (scrollPosition,GUILayout.MinWidth(mainWindowFullWidth));

		DrawLabelAndTextField ("Partner Code:", ref textPartnerCode);

		string onOffString = "FALSE";
		Color buttonColor = Color.red;
		if (isSandboxMode) {
			onOffString = "TRUE";
			buttonColor = Color.green;
		}
		// The first argument is drawn as the button text and the second as the coloured label
		// beside it, so the button reads "Use Sandbox:" and the label shows TRUE in green or FALSE
		// in red.
		if (DrawLabelAndButton ("Use Sandbox:", onOffString, buttonColor)){
			// The flag is flipped before the callback runs, so the handler receives the new state.
			isSandboxMode = !isSandboxMode;

			if (onClickSandboxButton != null) {
				onClickSandboxButton (isSandboxMode);
			}
		}

		DrawLabelAndTextArea ("User ID:", ref textUserId);
		DrawLabelAndTextArea ("Token:", ref textAuthToken);
		DrawLabelAndTextArea ("Message:", ref textAuthMessage);
		// Only the init button updates clickCount and debugText.
		if(DrawButton ("init")) {
			clickCount +=1;
			debugText = DefaultText + clickCount;
			Debug.Log("Init button click");
			if (onClickInitButton != null) {
				onClickInitButton ();
			}
		}
		if (DrawButton ("Login")) {
			if (onClickLoginButton != null) {
				onClickLoginButton ();		
			}
		}
		if (DrawButton ("Guest Login")) {
			if (onClickGuestLoginButton != null) {
				onClickGuestLoginButton ();		
			}
		}
		if (DrawButton ("Auto Login")) {
			if (onClickAutoLoginButton != null) {
				onClickAutoLoginButton ();
			}
		}
		if (DrawButton ("Logout")) {
			if (onClickLogoutButton != null) {
				onClickLogoutButton ();
			}
		}
		if (DrawButton ("Get Login status")) {
			if (onClickCheckLoginStatusButton != null) {
				onClickCheckLoginStatusButton ();
			}
		}
		if (DrawButton ("Bind Account")) {
			if (onClickBindAccountButton != null) {
				onClickBindAccountButton ();
			}
		}
		GUILayout.EndScrollView ();
		GUILayout.Space (mainWindowMargin);
		GUILayout.EndVertical ();
	}

	/// <summary>
	/// Returns true only on the GUI pass in which the click happens. The normal, hover and pressed
	/// backgrounds use progressively darker orange textures.
	/// </summary>
	protected bool DrawButton(string text){
		if (buttonStyle == null) {
			buttonStyle = new GUIStyle (GUI.skin.button);
			buttonStyle.margin = new RectOffset (mainWindowMargin, mainWindowMargin, buttonMarginTop, 0);
			buttonStyle.normal.background = CreateTexture (2, 2, new Color32 (250, 153, 9, 255));
			buttonStyle.hover.background = CreateTexture (2, 2, new Color32 (213, 130, 8, 255));
			buttonStyle.active.background = CreateTexture (2, 2, new Color32 (175, 107, 6, 255));
			buttonStyle.normal.textColor = Color.white;
			buttonStyle.fontStyle = FontStyle.Bold;
			buttonStyle.fontSize = defaultFontSize;
		}

		bool isPress = GUILayout.Button (text, buttonStyle, GUILayout.MinHeight (buttonHeight), GUILayout.MaxWidth (mainWindowWidth));
		return	isPress;
	}

	/// <summary>
	/// Shows refText as a read-only word-wrapped label of at least textAreaHeight; the ref
	/// parameter is never written.
	/// </summary>
	protected void DrawLabelAndTextArea(string text, ref string refText){
		if (textAreaStyle == null) {
			textAreaStyle = new GUIStyle (GUI.skin.label);
			textAreaStyle.margin = new RectOffset(mainWindowMargin, mainWindowMargin, contentMarginTop, 0);
			textAreaStyle.stretchHeight = true;
			textAreaStyle.stretchWidth = false;
			textAreaStyle.wordWrap = true;
			textAreaStyle.alignment = TextAnchor.UpperLeft;
			textAreaStyle.normal.textColor = Color.black;
			textAreaStyle.fontSize = defaultFontSize;
		}
		GUILayout.BeginVertical ();
		DrawLabel (text);
		GUILayout.Label(refText, textAreaStyle,
			GUILayout.MinHeight (textAreaHeight),
			GUILayout.MaxWidth (mainWindowWidth));
		GUILayout.EndVertical ();
	}

	/// <summary>
	/// Lays out a fixed-width button and a right-aligned label on one row, and returns whether the
	/// button was pressed.
	/// </summary>
	protected bool DrawLabelAndButton(string buttonText, string labelText, Color labelColor){
		if (inlineButtonStyle == null) {
			inlineButtonStyle = new GUIStyle (GUI.skin.button);
			inlineButtonStyle.margin = new RectOffset(mainWindowMargin, mainWindowMargin, contentMarginTop, 0);
			inlineButtonStyle.normal.background = CreateTexture (2, 2, new Color32 (250, 153, 9, 255));
			inlineButtonStyle.hover.background = CreateTexture (2, 2, new Color32 (213, 130, 8, 255));
			inlineButtonStyle.active.background = CreateTexture (2, 2, new Color32 (175, 107, 6, 255));
			inlineButtonStyle.normal.textColor = Color.white;
			inlineButtonStyle.fontStyle = FontStyle.Bold;
			inlineButtonStyle.fontSize = defaultFontSize;
		}
		if (inlineLabelStyle == null) {

			inlineLabelStyle = new GUIStyle (GUI.skin.label);
			// Pushes the label down a quarter of the button height so it sits nearer the button's
			// middle; with buttonHeight 48 that adds 12 pixels.
			inlineLabelStyle.margin = new RectOffset (mainWindowMargin, mainWindowMargin, contentMarginTop + (buttonHeight/4), 0);
			inlineLabelStyle.stretchHeight = true;
			inlineLabelStyle.stretchWidth = false;
			inlineLabelStyle.alignment = TextAnchor.UpperRight;
			inlineLabelStyle.fontStyle = FontStyle.Bold;
			inlineLabelStyle.fontSize = defaultFontSize;
		}
		// Set on every call because the cached style is shared while the colour changes with the
		// sandbox state.
		inlineLabelStyle.normal.textColor = labelColor;
		GUILayout.BeginHorizontal ();
		// Unlike the other sizes, this width is not scaled by screen density.
		int preferWidth = 350;
		bool isPress = GUILayout.Button (buttonText, inlineButtonStyle, 
			GUILayout.MinHeight (buttonHeight),GUILayout.MaxWidth(preferWidth));
		GUILayout.Label(labelText, inlineLabelStyle,
			GUILayout.MaxWidth (mainWindowWidth));
		GUILayout.EndHorizontal ();
		return isPress;
	}
	/// <summary>
	/// Builds a solid-colour texture by filling all width*height pixels with one colour; each style
	/// creates its own set of textures once.
	/// </summary>
	private Texture2D CreateTexture(int width, int height, Color color){
		Texture2D texture = new Texture2D (width, height);
		Color[] pixels = new Color[width * height];
		for (int c = 0; c < pixels.Length; c++) {
			pixels [c] = color;
		}
		texture.SetPixels (pixels);
		// Apply uploads the pixel changes so the texture can be drawn.
		texture.Apply ();
		return	texture;
	}
}
