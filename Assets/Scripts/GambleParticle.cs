/*
 * Records the emission rates of three particle systems at Start, can restore them with Reset, and
 * can fade all three in step down to zero over a given time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GambleParticle : MonoBehaviour
{
	public ParticleSystem main;
	public ParticleSystem sub1;
	public ParticleSystem sub2;

	float mainEmmit;
	float sub1Emit;
	float sub2Emit;

	void Start()
		{
		mainEmmit = main.emissionRate;
		sub1Emit = sub1.emissionRate;
		sub2Emit = sub2.emissionRate;
	}
	public void Reset()
	{
		main.emissionRate = mainEmmit;
		sub1.emissionRate = sub1Emit;
		sub2.emissionRate = sub2Emit;
	}
	public void ReduceEmittion(float t)
	{
		StartCoroutine(Reduce(t));
	}
	/// <summary>
	/// Each frame removes startRate * deltaTime / t from each system, so for rate 20 and t = 2 it
	/// drops 10 per second; only the main rate is checked to stop the loop.
	/// </summary>
	IEnumerator Reduce(float t)
	{
		while(main.emissionRate > 0f)
		{
			main.emissionRate -= mainEmmit * Time.deltaTime / t;
			sub1.emissionRate -= sub1Emit * Time.deltaTime / t;
			sub2.emissionRate -= sub2Emit * Time.deltaTime / t;
			yield return null;
		}

	}


}
