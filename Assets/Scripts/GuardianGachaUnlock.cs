using System;
using System.Collections;
using UnityEngine;

// The unlock show of a new guardian, played before its level dialog.
public class GuardianGachaUnlock : MonoBehaviour
{
	/// <summary>
	/// Seconds the unlock panel stays visible.
	/// </summary>
	public const float UNLOCK_SHOW_TIME = 1.5f;

	public GameObject unlockPanel;
	public UILabel guardianNameLabel;

	public void Init(Guardians guardian, Action onFinished)
	{
		guardianNameLabel.text = guardian.name;
		StartCoroutine(ShowUnlock(onFinished));
	}

	/// <summary>
	/// onFinished must not be null; it runs only after the panel hides again.
	/// </summary>
	private IEnumerator ShowUnlock(Action onFinished)
	{
		unlockPanel.SetActive(true);
		yield return new WaitForSeconds(UNLOCK_SHOW_TIME);
		unlockPanel.SetActive(false);
		onFinished();
	}
}
