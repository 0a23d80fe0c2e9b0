using UnityEngine;

/// <summary>
/// Has no state of its own.
/// </summary>
public class EventManager : MonoBehaviour
{
	// A purchase may end the in-app purchase event (e.g. the first recharge): the events are fetched again.
	public void ResetInAppPurcahseEvent()
	{
		Main.PG_TimeManager.Sync();
	}
}
