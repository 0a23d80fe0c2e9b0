/*
 * Runs a callback from a coroutine after a fixed 0.3-second wait; a null callback just ends.
 */
using System;
using System.Collections;
using UnityEngine;

public class GuardianLevelUpRenderer : MonoBehaviour
{
	public void StartRender(Action action = null)
	{
		base.StartCoroutine(this.Load(action));
	}

	private IEnumerator Load(Action action)
	{
		yield return new WaitForSeconds(0.3f);
		if (action != null) action();
		yield break;
	}
}
