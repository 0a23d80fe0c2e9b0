/*
 * Sets vSyncCount to 0 on Awake, so frame pacing no longer follows the display refresh.
 */
using UnityEngine;

public class FramrateLimiter : MonoBehaviour
{
	private void Awake()
	{
		Debug.LogError("LIMIT FRAME RATE");
		QualitySettings.vSyncCount = 0;
	}
}
