/*
 * Play runs a coroutine that shows the children. It grows the object from zero scale while fading
 * it in, holds it, fades it out, and hides the children again, 1 second in all.
 */
using System.Collections;
using UnityEngine;

// The "time up" sign over the gem pad when the drag time runs out.
public class TimeUpScriptManager : MonoBehaviour
{
	private const float SHOW_TIME = 0.2f;
	private const float STAY_TIME = 0.6f;
	private const float HIDE_TIME = 0.2f;

	public void Play()
	{
		// A new Play stops a run in progress, so an old run's hide step cannot cut the new one
		// short.
		StopAllCoroutines();
		StartCoroutine(PlayTimeUp());
	}

	private IEnumerator PlayTimeUp()
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(true);
		}
		transform.localScale = Vector3.zero;
		TweenAlpha.Begin(gameObject, 0f, 1f);
		TweenScale.Begin(gameObject, SHOW_TIME, Vector3.one);
		yield return new WaitForSeconds(SHOW_TIME + STAY_TIME);
		TweenAlpha.Begin(gameObject, HIDE_TIME, 0f);
		yield return new WaitForSeconds(HIDE_TIME);
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
	}
}
