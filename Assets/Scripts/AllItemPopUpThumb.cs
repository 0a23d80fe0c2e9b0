/*
 * Shows a detail popup for one inventory item: its name, icon with a shadow copy, one star per
 * star level, sale price, a value that depends on the item type, and a scrollable list of the
 * stages where it can be found. Init stores the item and Draw rebuilds every part after Refresh
 * has blanked the earlier content. For equipment it also fills the stat rows and wires next and
 * previous buttons, which show stats for a cloned copy at a different level. ClearAllLabel resets
 * the shared index that SetLabel advances, so it must run before rows are refilled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AllItemPopUpThumb : MonoBehaviour
{
	public GameObject statContainer;
	/// <summary>
	/// Parallel arrays: SetLabel writes a title and its value at the same index, so both need as
	/// many entries as there are non-zero stats to show, up to seven.
	/// </summary>
	public UILabel[] statLabel, statValue;
	public UILabel lvLabel, headerLabel;
	public UI2DSprite element;
	public UI2DSprite itemIcon, itemShadow;
	public UIGrid starGrid;
	public GameObject starPref;
	public UILabel priceValue, specialTitle, specialValue;
	public UIScrollView scrollView;
	public UIGrid locationGrid;
	public GameObject locationPref;
	public GameObject closeBtn;

	public GameObject nextLevelBtn, previousLevelBtn;
	/// <summary>
	/// Next free stat row; SetLabel moves it forward and ClearAllLabel sets it back to 0.
	/// </summary>
	int index;
	/// <summary>
	/// Equipment whose stats are on screen; after a level step this is the clone, so a second click
	/// steps on from the previewed level.
	/// </summary>
	ItemInventory tempItem;

	public ItemInventory itemData;

	/// <summary>
	/// Blanks every part of the popup and ends with the stat container and element icon hidden, so
	/// non-equipment items show no stat area; SetEquipmentStat turns them back on. The level
	/// buttons are not touched here.
	/// </summary>
	public void Refresh()
	{
		statContainer.SetActive(true);
		GameObjectUtil.Instance.DestroyAllChildren(starGrid.gameObject);
		GameObjectUtil.Instance.DestroyAllChildren(locationGrid.gameObject);
		itemIcon.sprite2D = null;
		itemShadow.sprite2D = null;
		specialTitle.text = string.Empty;
		specialValue.text = string.Empty;
		priceValue.text = string.Empty;
		ClearAllLabel();
		element.gameObject.SetActive(false);
		statContainer.SetActive(false);
	}

	public void Init(ItemInventory item)
	{
		itemData = item;
		Draw(item);
	}

	void Draw(ItemInventory item)
	{
		Refresh();

		headerLabel.text = item.name;
		itemIcon.sprite2D = item.GetSprite();
		itemShadow.sprite2D = itemIcon.sprite2D;

		// Enabling the grid after adding children lets it lay out the new stars.
		for (int i = 0; i < item.star; i++)
			GameObjectUtil.Instance.AddChild(starGrid.gameObject, starPref);

		starGrid.enabled = true;
		priceValue.text = item.GetSalePrice().ToCurrency();

		// onClick is assigned, not added, so drawing the popup again does not pile up handlers on
		// the same buttons.
		if (item.inventoryType == InventoryType.Equipment)
		{
			nextLevelBtn.SetActive(true);
			previousLevelBtn.SetActive(true);

			UIEventListener.Get(nextLevelBtn).onClick = x => NextLevel();
			UIEventListener.Get(previousLevelBtn).onClick = x => PreviousLevel();
		}
		else
		{
			// The null checks are only on this path; the equipment path expects both buttons to
			// exist.
			if (nextLevelBtn.IsNotNull())
			{
				nextLevelBtn.SetActive(false);
			}

			if (previousLevelBtn.IsNotNull())
			{
				previousLevelBtn.SetActive(false);
			}
		}

		switch (item.inventoryType)
		{
			case InventoryType.Equipment:
				var equipment = (EquipmentInventory)item;
				SetEquipmentStat(item);
				specialValue.color = Color.yellow;
				specialTitle.text = "TICKET";
				// Tickets are ten per level of the shown item, e.g. level 3 gives 30. A level step
				// does not call Draw, so this keeps the starting level.
				specialValue.text = (10 * equipment.level).ToCurrency();
				break;
			case InventoryType.SoulStone:
				var soulStone = (SoulStone)item;
				// The information is loaded before name and soul are read, and the header is
				// rewritten with the name the stone has after that call.
				soulStone.GetSoulStoneInformation();
				specialValue.color = Color.magenta;
				headerLabel.text = soulStone.name;
				specialTitle.text = "SOUL";
				specialValue.text = soulStone.soul.ToCurrency();
				break;
			case InventoryType.Garbage:
				var garbage = (GarbageInventory)item;
				specialValue.color = Color.green;
				specialTitle.text = "EXP";
				specialValue.text = garbage.exp.ToCurrency();
				break;
		}

		CreateLocationThumb(Singleton<LocationModelContainer>.Instance.GetItemLocation(item));
	}

	/// <summary>
	/// Records the item as the one on screen, updates the button states and shows the stat area.
	/// When the item has no equipedLevel yet, the level 1 data is stored on it, and that entry
	/// supplies both the stats and the "LV." text.
	/// </summary>
	void SetEquipmentStat(ItemInventory item)
	{
		tempItem = item;
		SetButtonActive();
		var equipment = (EquipmentInventory)item;
		statContainer.SetActive(true);
		element.gameObject.SetActive(true);
		lvLabel.gameObject.SetActive(true);

		if (equipment.equipedLevel.IsNull())
		{
			equipment.equipedLevel = equipment.GetEquipmentLevel(1);
		}

		SetEquipLabel(equipment.equipedLevel);
		element.sprite2D = equipment.GetElementSprite();
		lvLabel.text = "LV." + equipment.equipedLevel.level;
	}

	void SetButtonActive()
	{
		var equipment = (EquipmentInventory)tempItem;
		// With equipListLevel.Count 5, level 5 disables next and level 1 disables previous.
		// Turning off the BoxCollider blocks clicks, and the grey tint shows that.
		var isNextLevelEnable = equipment.level < equipment.equipListLevel.Count;
		var isPreviousLevelEnable = equipment.level > 1;
		nextLevelBtn.GetComponent<BoxCollider>().enabled = isNextLevelEnable;
		previousLevelBtn.GetComponent<BoxCollider>().enabled = isPreviousLevelEnable;
		nextLevelBtn.GetComponent<UI2DSprite>().color = isNextLevelEnable ? Color.white : Color.gray;
		previousLevelBtn.GetComponent<UI2DSprite>().color = isPreviousLevelEnable ? Color.white : Color.gray;
	}

	/// <summary>
	/// Stats fill rows in this fixed order and zero stats are skipped, so later stats move up: with
	/// HP 100, ATK 0 and MG 5, row 0 is HP and row 1 is MG. Only CRI gets a percent sign.
	/// </summary>
	void SetEquipLabel(EquipLevel eqlv)
	{
		SetLabel("HP", eqlv.hp);
		SetLabel("ATK", eqlv.atk);
		SetLabel("MG", eqlv.mg);
		SetLabel("GUAR", eqlv.guardianRate);
		SetLabel("HEAL", eqlv.hpRate);
		SetLabel("COIN", eqlv.coinRate);
		SetLabel("CRI", eqlv.cri, true);
	}

	void ClearAllLabel()
	{
		index = 0;
		statLabel.Concat(statValue).ToList().ForEach(label => label.text = string.Empty);
		lvLabel.text = string.Empty;
	}

	/// <summary>
	/// A value of 0 writes nothing and leaves index unchanged, so the next non-zero stat takes this
	/// row.
	/// </summary>
	void SetLabel(string title, int value, bool isPercent = false)
	{
		if (value == 0)
		{
			return;
		}
		statLabel[index].text = title;
		statValue[index].text = value.ToCurrency() + (isPercent ? "%" : string.Empty);
		index++;
	}

	void NextLevel()
	{
		ChageLevel(true);
	}

	void PreviousLevel()
	{
		ChageLevel(false);
	}

	/// <summary>
	/// Works on a clone of the shown item, using the same bounds as SetButtonActive. Labels are
	/// cleared first because SetLabel appends from index.
	/// </summary>
	void ChageLevel(bool isIncrease)
	{
		if (tempItem.inventoryType == InventoryType.Equipment)
		{
			var temp = (EquipmentInventory)tempItem.Clone();
			if (isIncrease)
			{
				if (temp.level < temp.equipListLevel.Count)
				{
					temp.level++;
					ClearAllLabel();
					SetEquipmentStat(temp);
				}
			}
			else
			{
				if (temp.level > 1)
				{
					temp.level--;
					ClearAllLabel();
					SetEquipmentStat(temp);
				}
			}
		}
	}

	/// <summary>
	/// Entries in NullRegion are skipped. The scroll view is reset after the thumbs are added and
	/// the bar put back to 0, so the list opens at its start.
	/// </summary>
	void CreateLocationThumb(List<StageGeneral> locations)
	{
		locationGrid.enabled = true;
		var scrollBar = scrollView.GetComponent<UIScrollBar>();
		scrollBar.value = 0f;

		foreach (var location in locations)
		{
			if (location.regionName != RegionName.NullRegion)
			{
				var go = GameObjectUtil.Instance.AddChild(locationGrid.gameObject, locationPref);
				var thumb = go.GetComponent<LocationThumb>();
				thumb.Init(location);
				locationGrid.enabled = true;
			}
		}
		scrollView.ResetPosition();
		scrollBar.value = 0f;
		scrollView.UpdatePosition();
	}
}
