using UnityEngine;

// The home scene's event corner: once the event data is loaded, its event buttons show what is running now.
public class EventController : MonoInstance<EventController>
{
	public void Setup()
	{
		// The true argument includes inactive buttons. Start is rerun by hand so each button
		// refreshes.
		foreach (EventButton eventButton in GetComponentsInChildren<EventButton>(true))
		{
			eventButton.gameObject.SetActive(true);
			eventButton.Start();
		}
	}
}
