using System;
using System.Collections;
using UnityEngine;

// A small spinner over a panel while its content loads: its children show while loading.
public class MiniLoading : MonoBehaviour
{
	public const float HIDE_TIME = 0.2f;

	public bool isLoading { get; private set; }

	public void StartLoad()
	{
		// Stops a pending delayed hide so it cannot later hide a load that started after it.
		StopAllCoroutines();
		SetLoading(true);
	}

	public void StopLoad()
	{
		StopAllCoroutines();
		SetLoading(false);
	}

	/// <summary>
	/// Earlier coroutines are not stopped; after HIDE_TIME the spinner hides, then the callback
	/// runs, so the callback must not be null.
	/// </summary>
	public void StopLoadWithCallBack(Action callback)
	{
		StartCoroutine(StopLoadDelay(callback));
	}

	private IEnumerator StopLoadDelay(Action callback)
	{
		yield return new WaitForSeconds(HIDE_TIME);
		SetLoading(false);
		callback();
	}

	private void SetLoading(bool loading)
	{
		isLoading = loading;
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(loading);
		}
	}
}
