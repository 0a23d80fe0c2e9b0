/*
 * Fills an item thumbnail from an ItemInventory: a frame sprite chosen by category, up to five
 * star markers, an "OnBox" marker and the item icon. The soul count is shown only for pet items.
 * SetItem stores the item, and SetNormalBorder and OnClick read that field, so SetItem must run
 * first.
 */
using UnityEngine;

public class ItemIconThumbButton : MonoBehaviour
{
	public ItemInventory itemInventory;

	public void SetItem(ItemInventory item, bool isOnBox)
	{
		itemInventory = item;
		// SetNormalBorder reads itemInventory, so the field is assigned before this call.
		SetNormalBorder();
		UI2DSprite component = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(base.gameObject, "Item").GetComponent<UI2DSprite>();
		GameObject gameObject = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(base.gameObject, "OnBox");
		GameObject gameObject2 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(base.gameObject, "SoulStone");
		gameObject2.SetActive(false);
		// Star i is shown when star >= i. A star value of 3 shows ItemStar1 to ItemStar3 and hides
		// 4 and 5, and any value above 5 shows all five.
		for (int i = 1; i <= 5; i++)
		{
			MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(base.gameObject, "ItemStar" + i).SetActive(itemInventory.star >= i);
		}
		gameObject.SetActive(isOnBox);
		switch (itemInventory.catagory)
		{
		case ItemInventory.Catagory.Etc:
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(itemInventory.path);
			break;
		case ItemInventory.Catagory.Pet:
		{
			// A pet item is cast to SoulStone for its soul count, and its icon comes from the
			// guardian with the item's refId.
			SoulStone soulStone = (SoulStone)itemInventory;
			Guardians guardianByRefID = Main.GuardianManager.modelContainer.GetGuardianByRefID(itemInventory.refId);
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + guardianByRefID.path.ToLower());
			gameObject2.SetActive(true);
			UILabel component2 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject2, "SoulStoneLabel").GetComponent<UILabel>();
			Debug.Log("ItemInventory Pet soulObj.exp :: " + soulStone.soul);
			component2.text = soulStone.soul.ToString();
			break;
		}
		default:
			// Other categories append the category name to the path, so path "sword" with category
			// Weapon looks up "sword_Weapon".
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(itemInventory.path + "_" + itemInventory.catagory);
			break;
		}
	}

	public void SetNormalBorder()
	{
		UI2DSprite component = base.gameObject.GetComponent<UI2DSprite>();
		// Categories not named in these checks keep whatever frame sprite the object already has.
		if (itemInventory.catagory == ItemInventory.Catagory.Helm || itemInventory.catagory == ItemInventory.Catagory.Suite || itemInventory.catagory == ItemInventory.Catagory.Shield || itemInventory.catagory == ItemInventory.Catagory.Weapon)
		{
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_equipment");
		}
		if (itemInventory.catagory == ItemInventory.Catagory.Pet)
		{
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_pet");
		}
		if (itemInventory.catagory == ItemInventory.Catagory.Etc)
		{
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_garbage");
		}
	}

	public void OnClick()
	{
		MonoInstance<AllItemPopupController>.Instance.Show(itemInventory);
	}
}
