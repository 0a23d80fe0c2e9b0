/*
 * Loads the popup prefab from Resources under the UI root the first time it is needed, hooks its
 * close button to Hide, and reuses that one instance on every later Show, which fills it before
 * making it visible.
 */
using UnityEngine;

public class AllItemPopupController : MonoInstance<AllItemPopupController>
{
	bool isPanelCreated;
	AllItemPopUpThumb popUp;

	public void Create()
	{
		if (!isPanelCreated)
		{
			var resource = Resources.Load("Prefabs/AllItemPopUp") as GameObject;
			var go = GameObjectUtil.Instance.AddChild(CameraUtil.Instance.GetUIRoot(), resource);
			popUp = go.GetComponent<AllItemPopUpThumb>();
			UIEventListener.Get(popUp.closeBtn).onClick = x => Hide();
			isPanelCreated = true;
		}
	}

	public void Show(ItemInventory item)
	{
		Create();
		popUp.Init(item);
		popUp.gameObject.SetActive(true);
	}

	public void Hide()
	{
		popUp.gameObject.SetActive(false);
	}
}
