/*
 * Drives an on-screen hint pointer in one of two ways, each run as a coroutine started by a public
 * Show method. The double-tap path places the pointer at a point, waits, then enables the sprite
 * animation and shows the sprite with its double-tap label. The move path waits, sets up the
 * pointer's TweenPosition between two world points converted to NGUI coordinates, and either loops
 * it or replays it a set number of passes. Every visibility toggle looks up the "Sprite" child
 * under pointer, and its "DoubleTapText" child, again on each call.
 */
using System.Collections;
using UnityEngine;

public class PointerTweener : MonoBehaviour
{
	public GameObject pointer;

	/// <summary>
	/// Counts the passes already played in a fixed-round move; Play sets it to 1 before PlayRound
	/// chains the rest.
	/// </summary>
	private int currentRound = 1;

	public void ShowDoubleTabPointer(Vector3 pos, float delay = 0f)
	{
		StartCoroutine(DoubleTabPlay(pos, delay));
	}

	public void ShowPointer(Vector3 startPos, Vector3 endPos, float duration, int round = 0, float startDelay = 0f)
	{
		StartCoroutine(Play(startPos, endPos, duration, round, startDelay));
	}

	private IEnumerator DoubleTabPlay(Vector3 pos, float delay)
	{
		// The position is set before the wait and is used as given, with no world-to-NGUI
		// conversion, unlike the points in Play.
		pointer.transform.position = pos;
		yield return new WaitForSeconds(delay);
		GameObject sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(pointer, "Sprite");
		UI2DSpriteAnimation anim = sprite.GetComponent<UI2DSpriteAnimation>();
		anim.enabled = true;
		Show();
		ShowDoubleTapText();
	}

	private IEnumerator Play(Vector3 startPos, Vector3 endPos, float duration, int round = 0, float startDelay = 0f)
	{
		yield return new WaitForSeconds(startDelay);
		TweenPosition tweenPosition = pointer.GetComponent<TweenPosition>();
		tweenPosition.duration = duration;
		tweenPosition.from = MonoInstance<CameraUtil>.Instance.ConvertWorldPointToNguiPoint(startPos);
		tweenPosition.to = MonoInstance<CameraUtil>.Instance.ConvertWorldPointToNguiPoint(endPos);
		tweenPosition.enabled = true;
		Show();
		currentRound = 1;
		// A round of 0 means an endless loop. Otherwise the first pass is already running and
		// PlayRound chains the rest. For round 3: pass 1 plays, its finish handler replays the
		// tween and makes currentRound 2, the next finish makes it 3, and then PlayRound returns
		// without adding a handler, so three passes play in all.
		if (round == 0)
		{
			tweenPosition.style = UITweener.Style.Loop;
		}
		else
		{
			PlayRound(tweenPosition, round);
		}
	}

	/// <summary>
	/// Adds one finish handler for the next pass, and that handler adds the one after it. Nothing
	/// is added once currentRound reaches round, so round 1 gives a single pass.
	/// </summary>
	private void PlayRound(TweenPosition tween, int round)
	{
		if (currentRound >= round)
		{
			return;
		}
		EventDelegate eventDelegate = new EventDelegate(delegate
		{
			tween.ResetToBeginning();
			tween.PlayForward();
			currentRound++;
			PlayRound(tween, round);
		});
		// oneShot removes the handler after it fires, so each finish runs only the handler added
		// for it.
		eventDelegate.oneShot = true;
		tween.AddOnFinished(eventDelegate);
	}

	public void ShowAll()
	{
		Show();
		ShowDoubleTapText();
	}

	public void HideAll()
	{
		Hide();
		HideDoubleTapText();
	}

	public void ShowDoubleTapText()
	{
		GameObject gameObject = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(pointer, "Sprite");
		GameObject gameObject2 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "DoubleTapText");
		gameObject2.GetComponent<UILabel>().enabled = true;
	}

	public void Show()
	{
		GameObject gameObject = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(pointer, "Sprite");
		gameObject.GetComponent<UI2DSprite>().enabled = true;
	}

	public void Hide()
	{
		GameObject gameObject = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(pointer, "Sprite");
		gameObject.GetComponent<UI2DSprite>().enabled = false;
	}

	public void HideDoubleTapText()
	{
		GameObject gameObject = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(pointer, "Sprite");
		GameObject gameObject2 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "DoubleTapText");
		gameObject2.GetComponent<UILabel>().enabled = false;
	}

	public void ResetToBeginning()
	{
		pointer.GetComponent<UITweener>().ResetToBeginning();
	}
}
