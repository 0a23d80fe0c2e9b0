/*
 * Animates a reward particle flying from where it spawned to the matching status-bar icon. Init
 * picks the sprite, tint and target icon for diamonds, coins or energy and starts Move. Move
 * follows a curved path to the icon, plays an end burst with a sound chosen by count, then
 * destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;

public class ParticleMove : MonoBehaviour
{
	public GameObject trail;
	public GameObject startExplode;

	public GameObject endExplode;

	public void Init(InAppPurchaseObject.PurchaseType inApp, int i)
	{
		GameObject endPos = null;
		switch(inApp)
		{
		case InAppPurchaseObject.PurchaseType.Diamond:
			GetComponent<UI2DSprite>().sprite2D = MonoInstance<StatusBar>.Instance.diamondIcon.sprite2D;
			Color32 cDi = new Color32((byte)174,(byte)255, (byte)255, (byte)255);
			endPos = MonoInstance<StatusBar>.Instance.diamondIcon.gameObject;
			SetColor(cDi);
			break;
		case InAppPurchaseObject.PurchaseType.Coin:
			GetComponent<UI2DSprite>().sprite2D = MonoInstance<StatusBar>.Instance.coinIcon.sprite2D;
			Color32 cCo = new Color32((byte)255, (byte)235, (byte)169, (byte)255);
			endPos = MonoInstance<StatusBar>.Instance.coinIcon.gameObject;
			SetColor(cCo);
			break;
		case InAppPurchaseObject.PurchaseType.Energy:
			GetComponent<UI2DSprite>().sprite2D = MonoInstance<StatusBar>.Instance.energyIcon.sprite2D;
			Color32 cEn = new Color32((byte)255, (byte)255, (byte)128, (byte)255);
			endPos = MonoInstance<StatusBar>.Instance.energyIcon.gameObject;
			SetColor(cEn);
			break;
		}
		StartCoroutine(Move(endPos, i));
	}
	/// <summary>
	/// Shows the trail, waits 0.1 s, then arcs to the target over about 0.3 s. The start and end
	/// points are captured once after the wait, and the loop ends when the object is within 0.01
	/// units of the target's current position.
	/// </summary>
	IEnumerator Move(GameObject target, int count)
	{
		trail.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		float timeStamp = Time.time;
		float timeUse = 0.3f;
		bool isTarget = true;
		Vector3 startPos = transform.position;
		Vector3 endPos = target.transform.position;
		// The int Range excludes its max, so even counts give 1 or 2; odd counts use negative
		// bounds, which flips the side the arc bends toward so alternating particles spread apart.
		float paren = count % 2 == 0 ? UnityEngine.Random.Range(1, 3) : UnityEngine.Random.Range(-1, -3);
		while (isTarget) {

			Vector3 center = (startPos + endPos) * 0.5F;
			center -= new Vector3(0, paren, 0);
			Vector3 startRel = startPos - center;
			Vector3 endRel = endPos - center;
			// Slerp clamps this to 0..1, so after 0.3 s the position holds at the captured end
			// point; 0.15 s in gives the halfway angle.
			float timeComplete = (Time.time - timeStamp) / timeUse;
			Vector3 currentPos = Vector3.Slerp (startRel, endRel, timeComplete);
			transform.position = currentPos;
			transform.position += center;
			float distance = Vector3.Distance(transform.position, target.transform.position);

			if(distance <= 0.01)
			{
				isTarget = false;
			}
			                                 
			yield return new WaitForEndOfFrame ();
		}
		trail.GetComponent<ParticleSystem> ().Stop ();
		endExplode.SetActive (true);
		// Counts 1 to 3 each pick their own sound; 0, negative counts and counts of 4 or more all
		// play GemDestroy4.
		switch (count) {
		case 1:
			Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.GemDestroy1, false);
			break;
		case 2:
			Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.GemDestroy2, false);
			break;
		case 3:
			Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.GemDestroy3, false);
			break;
		default:
			Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.GemDestroy4, false);
			break;
		}
		yield return new WaitForSeconds (endExplode.GetComponent<ParticleSystem> ().startLifetime + 0.5f);
		Destroy (gameObject);
	}
	void SetColor(Color color)
	{
		trail.GetComponent<ParticleSystem> ().startColor = color;
		startExplode.GetComponent<ParticleSystem> ().startColor = color;
		endExplode.GetComponent<ParticleSystem> ().startColor = color;
	}


}
