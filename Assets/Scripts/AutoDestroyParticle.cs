/*
 * Destroys its game object once the particle system's start lifetime plus 0.1 seconds has passed.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroyParticle : MonoBehaviour
{
	IEnumerator Start()
	{
		float wait = GetComponent<ParticleSystem>().startLifetime;
		yield return new WaitForSeconds(wait + 0.1f);
		Destroy(gameObject);
	}
}
