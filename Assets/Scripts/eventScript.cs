/*
 * Plays a clip on this object's AudioSource, or spawns prefab copies whose position and rotation
 * come from the prefab or this object.
 */
using UnityEngine;
[System.Serializable]
public class eventScript : MonoBehaviour {

	public eventScript(){}
	public virtual void Update(){
	}

	public virtual void PrintEvent( int num){
	}

	public virtual void PlayAudio( AudioClip aud){
		// Needs an AudioSource on this object; the new clip replaces any current one.
		GetComponent<AudioSource>().clip = aud;
		GetComponent<AudioSource>().Play();
	}

	public virtual void PlayParticle( GameObject par){
		    Instantiate(par, par.transform.position, par.transform.rotation);
	}

	public virtual void PlayParticleMove( GameObject par){
		    // Keeps the prefab's position but uses this object's rotation.
		    Instantiate(par, par.transform.position, transform.rotation);
	}

	public virtual void PlayParticleRotate( GameObject par){
		    // Uses this object's position but keeps the prefab's rotation.
		    Instantiate(par, transform.position, par.transform.rotation);
	}

	public virtual void  Main (){
	}
}
