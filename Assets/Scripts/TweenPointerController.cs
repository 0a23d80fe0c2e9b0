/*
 * Builds the TweenPointer prefab under the UI root only when first needed and passes pointer
 * requests to its PointerTweener. Init and InitDoubleTap create the panel hidden on first use and
 * then call themselves again. Destroy clears isCreated, so the next Init builds a new panel.
 */
using UnityEngine;

public class TweenPointerController : MonoInstance<TweenPointerController>
{
	private GameObject tweenPointerPanel;

	private bool isCreated;

	private bool isHide;

	/// <summary>
	/// Loads the prefab and parents it under the UI root. Hide runs before isCreated is set, and it
	/// also sets isHide.
	/// </summary>
	public void Create()
	{
		GameObject original = Resources.Load("Prefabs/TweenPointer") as GameObject;
		tweenPointerPanel = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<CameraUtil>.Instance.GetUIRoot(), original);
		Hide();
		isCreated = true;
	}

	public void InitDoubleTap(Vector3 pos)
	{
		if (!isCreated)
		{
			Create();
			// This call returns at once, since isCreated is now true.
			InitDoubleTap(pos);
			return;
		}
		PointerTweener component = tweenPointerPanel.GetComponent<PointerTweener>();
		component.ShowDoubleTabPointer(pos, 0f);
	}

	public void Init(Vector3 startPos, Vector3 endPos, float duration, int round = 0, float startDelay = 0f)
	{
		if (!isCreated)
		{
			Create();
			Init(startPos, endPos, duration, round, startDelay);
			return;
		}
		PointerTweener component = tweenPointerPanel.GetComponent<PointerTweener>();
		component.ShowPointer(startPos, endPos, duration, round, startDelay);
	}

	public void Show()
	{
		tweenPointerPanel.GetComponent<PointerTweener>().ShowAll();
		isHide = false;
	}

	public void Hide()
	{
		// isHide lets repeated hides skip the component lookup. Show and Hide both need Create to
		// have run first.
		if (!isHide)
		{
			tweenPointerPanel.GetComponent<PointerTweener>().HideAll();
			isHide = true;
		}
	}

	public void Destroy()
	{
		Object.Destroy(tweenPointerPanel.gameObject);
		isCreated = false;
	}
}
