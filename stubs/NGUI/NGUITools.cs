// Stand-in for NGUI helpers (NGUITools, NGUIText, UI2DSpriteAnimation): object helpers, text symbol stripping, sprite frame cycling.
using System.Text;
using UnityEngine;

public static class NGUITools
{
	// A copy of prefab (or a new empty object) at the origin of parent, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			var t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	/// <summary>
	/// This stub always calls Object.Destroy, while NGUI's NGUITools.Destroy outside play mode uses
	/// DestroyImmediate instead.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is GameObject go) go.transform.parent = null;
		Object.Destroy(obj);
	}
	public static T FindInParents<T>(GameObject go) where T : Component => go == null ? null : go.GetComponentInParent<T>();
	public static T FindInParents<T>(Transform trans) where T : Component => trans == null ? null : trans.GetComponentInParent<T>();
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	// Removes NGUI markup: [rrggbb] / [rrggbbaa] colours, [-], [b] [i] [u] [s] [sub] [sup] [url=...] and their closers.
	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		var sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '[')
			{
				int end = text.IndexOf(']', i);
				if (end > i && IsSymbol(text.Substring(i + 1, end - i - 1))) { i = end; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsSymbol(string s)
	{
		switch (s)
		{
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s": case "sub": case "/sub": case "sup": case "/sup": case "/url": case "c": case "/c": return true;
		}
		if (s.StartsWith("url=")) return true;
		if (s.Length != 6 && s.Length != 8) return false;
		foreach (var c in s) if (!System.Uri.IsHexDigit(c)) return false;
		return true;
	}
}

public class UI2DSpriteAnimation : MonoBehaviour
{
	public int framerate = 20;
	public bool ignoreTimeScale = true, loop = true;
	public Sprite[] frames;
	UI2DSprite mSprite;
	SpriteRenderer mRenderer;
	int mIndex;
	float mUpdate;

	public bool isPlaying => enabled;
	public void Play() { enabled = true; }
	public void Pause() { enabled = false; }
	public void ResetToBeginning() { mIndex = 0; mUpdate = 0f; UpdateSprite(); }

	void Start() => ResetToBeginning();

	// Shows the next frame every 1/framerate seconds.
	void Update()
	{
		if (frames == null || frames.Length < 2 || framerate == 0) { UpdateSprite(); return; }
		mUpdate += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float step = 1f / Mathf.Abs(framerate);
		// This stub can advance several frames in one Update when the elapsed time covers more
		// than one step, while NGUI's UI2DSpriteAnimation moves at most one frame per Update.
		while (mUpdate >= step)
		{
			mUpdate -= step;
			mIndex += framerate > 0 ? 1 : -1;
			if (mIndex >= frames.Length || mIndex < 0)
			{
				if (!loop) { mIndex = Mathf.Clamp(mIndex, 0, frames.Length - 1); enabled = false; break; }
				mIndex = (mIndex + frames.Length) % frames.Length;
			}
		}
		UpdateSprite();
	}

	void UpdateSprite()
	{
		if (frames == null || frames.Length == 0) return;
		mIndex = Mathf.Clamp(mIndex, 0, frames.Length - 1);
		if (mSprite == null) mSprite = GetComponent<UI2DSprite>();
		if (mSprite != null) { mSprite.sprite2D = frames[mIndex]; return; }
		if (mRenderer == null) mRenderer = GetComponent<SpriteRenderer>();
		if (mRenderer != null) mRenderer.sprite = frames[mIndex];
	}
}
