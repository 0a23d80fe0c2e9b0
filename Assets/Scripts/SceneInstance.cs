using System;
using UnityEngine;

// The controller of a scene: one per scene, the back key, and the scene changes its buttons ask for.
public class SceneInstance<T> : MonoBehaviour where T : MonoBehaviour
{
	public const float FADE_TIME = 0.3f;

	public delegate void KeyEscape();

	public KeyEscape keyEscape;

	/// <summary>
	/// Set by Awake, or found in the scene on first use when Instance is read before Awake runs.
	/// </summary>
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}

	protected virtual void Awake()
	{
		// Null when this object is not a T; a later Awake of another T replaces the earlier one.
		instance = this as T;
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
		// With no handler set the back key does nothing; scenes swap keyEscape as panels open and
		// close.
		if (Input.GetKeyDown(KeyCode.Escape) && keyEscape != null)
		{
			keyEscape();
		}
	}

	// The back key where there is no way back: asks whether to quit the game.
	protected void AndroidBackButton(Action onCancel)
	{
		// Yes quits the application; No only runs onCancel, which may be null.
		AlertDialog.ShowYesNoPopup(Localization.Get("dialog_quit_title"), Localization.Get("dialog_quit_message"), Application.Quit, () =>
		{
			if (onCancel != null)
			{
				onCancel();
			}
		});
	}

	// The button's name begins with the scene it leads to (e.g. "HomeBTN", "guardianButton"); the world's start button leads to the friends.
	public virtual void ChangeScene(GameObject button)
	{
		// Fallback when no scene name matches: "StartButton" leads to Friends, anything else to
		// Home.
		GameManager.Scene scene = button.name == "StartButton" ? GameManager.Scene.Friends : GameManager.Scene.Home;
		foreach (GameManager.Scene each in EnumUtil.GetListOfEnum<GameManager.Scene>())
		{
			// The trailing s is trimmed so "Guardians" matches "guardianButton"; the loop keeps
			// the last match in enum order.
			if (button.name.StartsWith(each.ToString().TrimEnd('s'), StringComparison.OrdinalIgnoreCase))
			{
				scene = each;
			}
		}
		ShowSceneFader(true, () => Main.GameManager.ChangeScene(scene));
	}

	public void ShowSceneFader(bool isFadeOut, Action callback)
	{
		ShowSceneFader(isFadeOut, true, callback);
	}

	// Fades the scene's "SceneFader" (if it has one) out or in; calls back once the fade is done, or at once when not waiting.
	public void ShowSceneFader(bool isFadeOut, bool isWaitFade, Action callback)
	{
		// GameObject.Find only sees active objects, so an inactive fader is not faded.
		GameObject fader = GameObject.Find("SceneFader");
		if (fader != null)
		{
			fader.SetActive(true);
			// Alpha 1 covers the screen for a fade out; 0 uncovers it.
			TweenAlpha.Begin(fader, FADE_TIME, isFadeOut ? 1f : 0f);
		}
		if (!isWaitFade)
		{
			callback?.Invoke();
			return;
		}
		// Waits exactly FADE_TIME; if this object is disabled or destroyed first, the coroutine
		// stops and the callback never runs.
		StartCoroutine(CallAfter(FADE_TIME, callback));
	}

	private System.Collections.IEnumerator CallAfter(float seconds, Action callback)
	{
		yield return new WaitForSeconds(seconds);
		callback?.Invoke();
	}
}
