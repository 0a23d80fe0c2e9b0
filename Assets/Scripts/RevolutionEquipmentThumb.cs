/*
 * Shows one reusable row in the equipment list: level or progress, icon, name, element, non-zero
 * stats, stars, and an equipped mark. Init fills the row and clicks it at once when the controller
 * reports a match. Clear resets it for reuse. OnClick works in two steps: the first click on a
 * piece that is not worn selects it and shows stat differences, and a second click equips it,
 * refreshes the information panel and sends an analytics event.
 */
using UnityEngine;

public class RevolutionEquipmentThumb : AbstractReuseScrollItem
{
	public UILabel [] statLabel, statValue;
	public UILabel lvLabel, nameLabel;
	public UI2DSprite elementIcon, itemIcon, seletedSprite, equipedSprite;
	public UISlider lvProgress;
	public UIGrid starGrid;
	public GameObject star;

	public bool IsSelected = false;
	public EquipmentInventory equipment;

	/// <summary>
	/// Next stat row. Only Clear sets it back to 0, not ClearAllLabel, so Clear must run before the
	/// row is filled again.
	/// </summary>
	int index;

	public override void Init(AbstractThumbData data)
	{
		var controller = MonoInstance<RevolutionInventoryController>.Instance;
		var equipment = (EquipmentInventory)data;
		this.equipment = equipment;

		// A level at or above equipListLevel.Count shows MAX in green. Otherwise the bar is exp
		// over maxExp, e.g. 30 of 120 gives 0.25.
		if (equipment.level >= equipment.equipListLevel.Count)
		{
			lvLabel.text = "MAX";
			lvLabel.color = Color.green;
		}
		else
		{
			lvProgress.value = (float)equipment.exp/(float)equipment.equipedLevel.maxExp ;	
			lvLabel.text = "LV." + equipment.level;
		}
		
		itemIcon.sprite2D = equipment.GetSprite();
		nameLabel.text = equipment.name;
		elementIcon.sprite2D = equipment.GetElementSprite();
		SetEquipLabel(equipment.equipedLevel);
		for (int i = 0; i < equipment.star; i++)
		{
			GameObjectUtil.Instance.AddChild(starGrid.gameObject, star);
			starGrid.enabled = true;
		}


		// A piece counts as worn when its id matches any of the four worn slots, whatever its
		// type.
		if (equipment.id == Main.GameManager.player.helm.id ||
		   equipment.id == Main.GameManager.player.suite.id||
		   equipment.id == Main.GameManager.player.weapon.id||
		   equipment.id == Main.GameManager.player.shield.id )
		{
			controller.equipmentTabController.equipedEquipment = this;
			equipedSprite.gameObject.SetActive(true);
		}
		
		//select after match
		if (controller.CheckMatchedItem(equipment))
		{
			OnClick();
		}
	}

	/// <summary>
	/// Returns the row to a blank state for reuse: stars removed, labels emptied, both marks hidden
	/// and index back to 0.
	/// </summary>
	public override  void Clear()
	{
		index = 0;
		GameObjectUtil.Instance.DestroyAllChildren(starGrid.gameObject);
		ClearAllLabel();
		equipedSprite.gameObject.SetActive(false);
		seletedSprite.gameObject.SetActive(false);
	}

	public void ClearAllLabel()
	{
		foreach (var t in statLabel)
		{
			t.text = string.Empty;
		}

		foreach (var t in statValue)
		{
			t.text = string.Empty;
		}
	}

	public void SetEquipLabel(EquipLevel eqlv)
	{
		SetLabel("HP", eqlv.hp);
		SetLabel("ATK", eqlv.atk);
		SetLabel("MG", eqlv.mg);
		SetLabel("GUAR", eqlv.guardianRate);
		SetLabel("HEAL", eqlv.hpRate);
		SetLabel("COIN", eqlv.coinRate);
		SetLabel("CRI", eqlv.cri, true);
	}

	/// <summary>
	/// Zero values are skipped without moving index, so non-zero stats fill rows from the top in a
	/// row.
	/// </summary>
	public void SetLabel(string title, int value, bool isPercent = false)
	{
		if (value == 0)
		{
			return;
		}
		statLabel[index].text = title;
		statValue[index].text = value.ToCurrency() + (isPercent ? "%" : string.Empty);
		index++;
	}

	/// <summary>
	/// Clicking a worn piece removes any selection of that type and changes neither mark nor
	/// selection state. The selected icon on the earlier selected thumbnail is always cleared
	/// first. In every case the character display shows this piece.
	/// </summary>
	public void OnClick()
	{
		var isEquiped = false;
		var controller = MonoInstance<RevolutionInventoryController>.Instance;
		if (equipment.id == Main.GameManager.player.helm.id ||
			equipment.id == Main.GameManager.player.suite.id ||
			equipment.id == Main.GameManager.player.weapon.id ||
			equipment.id == Main.GameManager.player.shield.id)
		{
			controller.RemoveSelectedTypeEquipmentFromSelectList(equipment.equipmentType);
			isEquiped = true;
		}

		controller.equipmentTabController.ClearEquipThumbSelectedIcon();
		// Second click on a selected piece: the earlier worn row loses its mark, this one gets it
		// and becomes the player's piece, and the panel is rebuilt.
		if (IsSelected && !isEquiped)
		{
			controller.equipmentTabController.ClearEquipthumbEquipedIcon();
			controller.equipmentTabController.ClearSelectedStance();
			seletedSprite.gameObject.SetActive(false);
			equipedSprite.gameObject.SetActive(true);
			IsSelected = false;
			
			controller.RemoveSelectFromlist(equipment);
			controller.SetPlayerEquipment(equipment);
			controller.equipmentTabController.equipedEquipment = this;
			controller.equipmentTabController.informationPanel.ClearDifferent();
			controller.equipmentTabController.informationPanel.Init();
			AnalyticEquipLogic();
		}
		else if (!IsSelected && !isEquiped)
		{
			// First click: the earlier selection loses its stance, this piece is added to the
			// select list and the panel shows how its stats differ.
			controller.equipmentTabController.ClearSelectedStance();
			seletedSprite.gameObject.SetActive(true);
			IsSelected = true;
			controller.AddSelectTolist(equipment);
			controller.equipmentTabController.selectedEquipment = this;
			controller.equipmentTabController.selectedID = equipment.id;
			controller.equipmentTabController.informationPanel.CheckDifferent(equipment);
		}
		controller.equipmentTabController.informationPanel.displayContainer.SetCharacterEquipmentPiece(equipment);
	}

	/// <summary>
	/// Maps the equipment type to its analytics action, falling back to Equip_Helm, and sends refId
	/// with the name in brackets as the label.
	/// </summary>
	public void AnalyticEquipLogic()
	{
		var action = AnalyticAction.Equip_Helm;
		switch (equipment.equipmentType)
		{
			case EquipmentType.Helm:
				{
					action = AnalyticAction.Equip_Helm;
					break;
				}	
			case EquipmentType.Suite:
				{
					action = AnalyticAction.Equip_Suit;
					break;
				}	
			case EquipmentType.Weapon:
				{
					action = AnalyticAction.Equip_Weapon;
					break;
				}	
			case EquipmentType.Shield:
				{
					action = AnalyticAction.Equip_Shield;
					break;
				}	
		}

		Main.AnalyticManager.Send(AnalyticCategory.Inventory, action, equipment.refId + " (" + equipment.name + ")");
	}
}
