/*
 * Fills an item thumbnail from an ItemInventory. Init passes the item to Draw, which stores it in
 * item, sets the item sprite, adds star children and the name label, and picks a border.
 * ResetSprite clears the labels, stars and sprite and sets item back to null. SetNameLabel and
 * SetNormalBorder read item, so they are meant to run after Draw. Stars are only removed by
 * ResetSprite, so a thumbnail that is redrawn should be reset first.
 */
using UnityEngine;

public class AllItemThumb : MonoBehaviour
{
	public UI2DSprite border;
	public UI2DSprite itemSprite;
	public UI2DSprite equiped;
	public UIGrid starGrid;
	public GameObject star;
	public UILabel exp;
	public UILabel special;
	public UILabel nameLabel;
	public ItemInventory item;

	public void Init(ItemInventory myitem)
	{
		Draw(myitem);
	}

	public void SetEquipedIcon()
	{
		equiped.gameObject.SetActive(true);
	}

	public void SetBorder(string borderPath)
	{
		border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(borderPath);
	}

	public void SetExpLabel(string val)
	{
		exp.text = val;
	}

	public void SetSpecialLabel(string val)
	{
		special.gameObject.SetActive(true);
		special.text = val;
	}

	public void ResetSprite(bool isPlusSprite = false)
	{
		if (special.IsNotNull())
			special.text = string.Empty;

		if (nameLabel.IsNotNull())
			nameLabel.text = string.Empty;

		if (exp.IsNotNull())
			exp.text = string.Empty;

		if (starGrid.IsNotNull())
			MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(starGrid.gameObject);

		// With isPlusSprite true the slot shows the "plus" sprite; otherwise the sprite is cleared
		// and the slot is left blank.
		if (isPlusSprite)
			itemSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("plus");
		else
			itemSprite.sprite2D = null;

		item = null;
	}

	public void SetBorderAlpha(float i)
	{
		border.alpha = i;
	}

	public void SetSpriteAlpha(float i)
	{
		itemSprite.alpha = i;
	}

	public void SetNameLabel()
	{
		if (nameLabel.IsNotNull())
			nameLabel.text = item.name;
	}

	public void HideStar()
	{
		starGrid.gameObject.SetActive(false);
	}

	public void SetNormalBorder()
	{
		// The four equipment categories share one border. A category that matches none of the
		// three checks keeps whatever border sprite was already set.
		if (item.catagory == ItemInventory.Catagory.Weapon || item.catagory == ItemInventory.Catagory.Helm ||
		    item.catagory == ItemInventory.Catagory.Suite || item.catagory == ItemInventory.Catagory.Shield)
		{
			border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_equipment");
		}

		if (item.catagory == ItemInventory.Catagory.Pet)
		{
			border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_pet");
		}

		if (item.catagory == ItemInventory.Catagory.Etc)
		{
			border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_garbage");
		}
	}

	protected void Draw(ItemInventory myItem, bool isStar = true, bool isBorder = true, string borderPath = "")
	{
		this.item = myItem;

		//受け取ったアイテム情報の表示
		itemSprite.sprite2D = myItem.GetSprite();

		//星の数だけ星を表示する	
		if (isStar && starGrid.IsNotNull())
		{
			// An item with star 3 adds three copies of the star prefab to whatever children the
			// grid already has; a star of 0 or less adds none.
			for (int i = 0; i < myItem.star; i++)
			{
				MonoSingleton<GameObjectUtil>.Instance.AddChild(starGrid.gameObject, star);
			}
			starGrid.enabled = true;
		}

		// アイテムの名前を表示する
		SetNameLabel();

		if (isBorder)
		{
			// An empty borderPath falls back to the category border chosen by SetNormalBorder. Any
			// other value is looked up as a sprite name.
			if (borderPath == string.Empty)
			{
				SetNormalBorder();
			}
			else
			{
				border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(borderPath);
			}
		}
	}
}
