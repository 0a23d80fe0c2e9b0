using UnityEngine;

// An item in the sell tab; clicked in selling mode it is picked or put back.
public class SellThumb : MonoBehaviour
{
	public UI2DSprite itemSprite;
	public GameObject selected;
	public ItemInventory item;

	/// <summary>
	/// A new thumb always starts unpicked.
	/// </summary>
	public void Init(ItemInventory item)
	{
		this.item = item;
		itemSprite.sprite2D = item.GetSprite();
		SetSelected(false);
	}

	public void SetSelected(bool isSelected)
	{
		selected.SetActive(isSelected);
	}

	public void OnClick()
	{
		// The controller ignores the click outside selling mode.
		MonoInstance<RevolutionInventoryController>.Instance.sellController.SelectItem(this);
	}
}
