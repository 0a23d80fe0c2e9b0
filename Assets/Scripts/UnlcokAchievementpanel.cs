using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class UnlcokAchievementpanel : MonoBehaviour {
	
	//get effect
	public GameObject getEfx;

	/// <summary>
	/// Show this instance.
	/// </summary>
	void Show()
	{ 
		// Timing: the get effect plays, the panel waits 2 s, fades over 1 s, then is destroyed.
		// About 3 s in total.
		StartCoroutine (ShowUnlockPanel ());
	}

	/// <summary>
	/// Shows the unlock panel.
	/// </summary>
	/// <returns>The unlock panel.</returns>
	IEnumerator ShowUnlockPanel()
	{
		getEfx.GetComponent<EffectGet>().SetGetEffect();
		yield return new WaitForSeconds(2f);

		var tweenAlpha = TweenAlpha.Begin(gameObject, 1f, 0);
		EventDelegate onTweenAlphaFinnish = new EventDelegate(() =>
			{
				Destroy(gameObject);
			});
		// oneShot removes the handler after it runs, so it cannot fire a second time.
		onTweenAlphaFinnish.oneShot = true;
		tweenAlpha.AddOnFinished(onTweenAlphaFinnish);

	}
}
