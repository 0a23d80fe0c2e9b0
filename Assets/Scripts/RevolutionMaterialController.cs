/*
 * Lists the player's garbage items as thumbnails in a grid. Each click shows that item in the
 * shared caption panel, and the first one is shown at the start. Init blanks the caption, removes
 * old thumbnails, sorts the player's list in place and builds a clickable thumbnail for each item.
 */
using UnityEngine;
using System.Linq;

public class RevolutionMaterialController : MonoBehaviour
{
	public UIGrid gridd;
	public UIScrollView scrollView;
	public GameObject thumb;
	public AllItemPopUpThumb captionPanel;

	public void Init()
	{
		captionPanel.Refresh();
		ResetPanel();
		var garbageArr = Main.GameManager.player.inventories.playerGarbageList;
		garbageArr.Sort();
		foreach (var garbage in garbageArr)
		{
			var go = GameObjectUtil.Instance.AddChild(gridd.gameObject, thumb);
			var garbageThumb = go.GetComponent<AllItemThumb>();
			go.AddComponent<UIDragScrollView>();
			garbageThumb.Init(garbage);
			go.name = garbage.refId.ToString();
			// Each handler captures its own thumbnail, so a click shows the item of the clicked
			// row.
			UIEventListener.Get(go).onClick = gO =>
			{
				captionPanel.Init(garbageThumb.item);
			};
		}
		gridd.enabled = true;
		scrollView.ResetPosition();
		SelectFirstGarbage();
	}

	public void ResetPanel()
	{
		GameObjectUtil.Instance.DestroyAllChildren(gridd.gameObject);
	}

	/// <summary>
	/// Shows the first thumbnail in the grid; with an empty grid the caption stays blank from the
	/// Refresh in Init.
	/// </summary>
	public void SelectFirstGarbage()
	{
		var garbageArr = gridd.GetChildList();
		if (garbageArr.Count > 0)
		{
			var garbage = garbageArr.First();
			captionPanel.Init(garbage.GetComponent<AllItemThumb>().item);
		}
	}
}
