/*
 * Shows a loading overlay under the UI root with a short alpha fade, then fades it out and
 * destroys it. Each instance keeps the object it made in one field, so Start must come before
 * Stop. Callbacks run when a one-shot tween-finished event fires.
 */
using UnityEngine;

// The full-screen overlay shown while a server call runs; it blocks the touches under it.
public class APILoadingDialog
{
	public delegate void AnimateFinishedDelegate();

	public const float ANIM_SHOW_TIME = 0.1f;
	public const float ANIM_HIDE_TIME = 0.1f;

	private GameObject gameObject;

	public void StartAPILoading(AnimateFinishedDelegate finishedDelegate = null)
	{
		GameObject prefab = Resources.Load("Prefabs/APILoadingDialog") as GameObject;
		gameObject = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<CameraUtil>.Instance.GetUIRoot(), prefab);
		Animate(gameObject, 1f, ANIM_SHOW_TIME, finishedDelegate);
	}

	public void StopAPILoading(AnimateFinishedDelegate finishedDelegate = null)
	{
		// Clearing the field before the fade means a second Stop takes the empty branch, which
		// still runs its callback at once.
		GameObject loading = gameObject;
		gameObject = null;
		if (loading == null)
		{
			if (finishedDelegate != null)
			{
				finishedDelegate();
			}
			return;
		}
		Animate(loading, 0f, ANIM_HIDE_TIME, delegate
		{
			Object.Destroy(loading);
			if (finishedDelegate != null)
			{
				finishedDelegate();
			}
		});
	}

	private static void Animate(GameObject target, float alpha, float time, AnimateFinishedDelegate finishedDelegate)
	{
		TweenAlpha tweenAlpha = TweenAlpha.Begin(target, time, alpha);
		EventDelegate eventDelegate = new EventDelegate(delegate
		{
			if (finishedDelegate != null)
			{
				finishedDelegate();
			}
		});
		eventDelegate.oneShot = true;
		tweenAlpha.AddOnFinished(eventDelegate);
	}
}
