using UnityEngine;

// The strip that shows the server's messages over a scene; it is put away when a battle ends.
public class ServerMessageController : MonoInstance<ServerMessageController>
{
	public GameObject panelContainer;

	public void Init()
	{
		// Shown only when status data exists and is not Online, i.e. Maintenance or StaffOnly; no
		// data hides it.
		panelContainer.SetActive(Singleton<ServerStatusModelContainer>.Instance.serverStatusData.IsNotNull() && Singleton<ServerStatusModelContainer>.Instance.serverStatusData.serverStatus != ServerStatusType.Online);
	}

	public void DisactivePanelContainer()
	{
		panelContainer.SetActive(false);
	}
}
