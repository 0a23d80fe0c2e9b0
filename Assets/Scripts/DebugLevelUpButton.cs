/*
 * MonoBehaviour whose OnClick handler exists but does nothing when invoked.
 */
using UnityEngine;

public class DebugLevelUpButton : MonoBehaviour {
	
	public void OnClick() {
	}
}
