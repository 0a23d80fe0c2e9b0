/*
 * Init takes the equipment and sets yugoState to RequireSelected when its level needs a require
 * item, and to GarbageSelected otherwise. Filling the require slot moves the state to
 * GarbageSelected. After that, up to three garbage materials go into the slots, kept in a
 * slot-to-item dictionary. OnFusionButton checks coins and sends one request with the equipment,
 * require item and materials. On success it updates the player, shows a level-up dialog and then
 * clears the panel. Tutorial steps advance when each stage matches the expected sequence key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The fusion panel: the equipment to raise, the item its level requires, and up to three materials that give it experience.
public class RevolutionFusionManager : MonoBehaviour
{
	/// <summary>
	/// Which slot the panel is filling: None before any equipment is chosen, RequireSelected while
	/// the require item is missing, and GarbageSelected once materials may be added.
	/// </summary>
	public enum YugoState
	{
		None,
		RequireSelected,
		GarbageSelected
	}

	public GameObject selectedItem;
	public GameObject requireItem;
	public GameObject material1;
	public GameObject material2;
	public GameObject material3;
	public GameObject upgradeButton;

	public YugoState yugoState = YugoState.None;
	public EquipmentInventory selectedEquipment;
	public ItemInventory selectedRequireItem;

	/// <summary>
	/// Maps a slot to its material, so a slot that is a key is taken.
	/// </summary>
	private Dictionary<GameObject, GarbageInventory> materials = new Dictionary<GameObject, GarbageInventory>();

	private void Awake()
	{
		UIEventListener.Get(upgradeButton).onClick = OnFusionButton;
	}

	public void Init(EquipmentInventory equipment)
	{
		selectedEquipment = equipment;
		selectedRequireItem = null;
		// Choosing new equipment drops any earlier require item and materials.
		materials.Clear();
		selectedItem.GetComponent<FusionHeaderThumb>().FusionInit(equipment, true, true, false);
		// A requireItem of 0 or less means the level needs no require item, so the panel goes
		// straight to materials.
		yugoState = equipment.equipedLevel.requireItem > 0 ? YugoState.RequireSelected : YugoState.GarbageSelected;
		SetBorderToRequireMaterial();
		NextTutorialSequence("Inventory_9");
	}

	public bool CheckRequireItem(ItemInventory item)
	{
		EquipLevel equipLevel = selectedEquipment.equipedLevel;
		// Matches by reference id and inventory type, and rejects the equipment itself. For
		// example, equipment id 40 whose level requires ref 12 rejects item 40 even if that item's
		// refId is 12.
		return item.refId == equipLevel.requireItem && item.inventoryType == equipLevel.requireType && item.id != selectedEquipment.id;
	}

	public void SetRequireItemToPanel(ItemInventory item)
	{
		selectedRequireItem = item;
		requireItem.GetComponent<FusionHeaderThumb>().FusionInit(item, true, true, false);
		yugoState = YugoState.GarbageSelected;
		SetBorderToRequireMaterial();
		NextTutorialSequence("Inventory_12");
	}

	public void AddMaterial(GarbageInventory garbage, GameObject slot)
	{
		// Assigning to a slot that is already taken replaces its material.
		materials[slot] = garbage;
		slot.GetComponent<FusionHeaderThumb>().FusionInit(garbage, false, true, true);
		NextTutorialSequence("Inventory_15");
	}

	// A double tap puts the item in the first slot that takes it.
	public bool AutoFillSlot(ItemInventory item)
	{
		// While no equipment is chosen, only equipment can fill a slot. Anything else falls
		// through with yugoState None and returns false.
		if (selectedEquipment.IsNull() && item is EquipmentInventory)
		{
			Init((EquipmentInventory)item);
			return true;
		}
		if (yugoState == YugoState.RequireSelected && CheckRequireItem(item))
		{
			SetRequireItemToPanel(item);
			return true;
		}
		if (yugoState == YugoState.GarbageSelected && item is GarbageInventory)
		{
			// Slots are tried in the order 1, 2, 3. Find returns null when all three are taken,
			// and the item is refused.
			GameObject freeSlot = new List<GameObject> { material1, material2, material3 }.Find(slot => !materials.ContainsKey(slot));
			if (freeSlot.IsNotNull())
			{
				AddMaterial((GarbageInventory)item, freeSlot);
				return true;
			}
		}
		return false;
	}

	// Lights up the thumbs of the list that the current slot takes.
	public void SetBorderToRequireMaterial()
	{
		// Only unlocks matching thumbs and never locks any, so earlier unlocks stay.
		MonoInstance<RevolutionInventoryController>.Instance.fusionTabController.gridd.GetChildList().ForEach(delegate(Transform thumb)
		{
			FusionThumb fusionThumb = thumb.GetComponent<FusionThumb>();
			// In any state other than RequireSelected, including None, garbage thumbs count as
			// usable.
			bool isUsable = yugoState == YugoState.RequireSelected ? CheckRequireItem(fusionThumb.item) : fusionThumb.item is GarbageInventory;
			if (isUsable)
			{
				fusionThumb.Unlock();
			}
		});
	}

	// The thumb of the item in this slot stays greyed in the list.
	public void SetParentGhost(GameObject slot)
	{
		ItemInventory parentItem = slot.GetComponent<FusionHeaderThumb>().item;
		MonoInstance<RevolutionInventoryController>.Instance.fusionTabController.gridd.GetChildList().ForEach(delegate(Transform thumb)
		{
			// Matches by id, so every thumb of that item is set inactive.
			if (thumb.GetComponent<FusionThumb>().item.id == parentItem.id)
			{
				thumb.GetComponent<FusionDragDropThumb>().SetStance(false);
			}
		});
	}

	public void OnFusionButton(GameObject button)
	{
		// Fusion waits for the require item, but materials are not checked, so the request may
		// carry none.
		if (selectedEquipment.IsNull() || yugoState == YugoState.RequireSelected)
		{
			return;
		}
		// For example, a price of 500 with 320 coins shows the dialog with both amounts as
		// currency, and nothing is sent.
		int fusionPrice = selectedEquipment.equipedLevel.fusionPrice;
		if (Main.GameManager.player.playerCoin < fusionPrice)
		{
			PurchaseAlertDialog.Show(AlertDialog.DialogType.NoCoin, new List<object> { fusionPrice.ToCurrency(), ((int)Main.GameManager.player.playerCoin).ToCurrency() });
			return;
		}
		APILoadingDialog loading = new APILoadingDialog();
		loading.StartAPILoading();
		// A missing require item is sent as id 0.
		InventoryFusionRequest request = new InventoryFusionRequest
		{
			equipmentID = selectedEquipment.id,
			requireItemID = selectedRequireItem.IsNotNull() ? selectedRequireItem.id : 0,
			fusionItems = new List<GarbageInventory>(materials.Values)
		};
		// The level before fusion is kept for the level-up dialog, which shows the old and new
		// levels.
		int fromLevel = selectedEquipment.level;
		MonoSingleton<InventoryAPI>.Instance.Fusion(request, delegate(int code, string message, InventoryResultData inventoryFusionData)
		{
			loading.StopAPILoading();
			if (API_Code.CodeIsSuccess(code))
			{
				Main.GameManager.player.UpdatePlayer(inventoryFusionData);
				MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
				// The equipment is looked up again by id after UpdatePlayer, and its new level is
				// read from that result.
				EquipmentInventory fusedEquipment = Main.GameManager.player.inventories.GetEquipmentByID(request.equipmentID);
				new EquipmentLevelUpDialog().CreaterDialog(fusedEquipment, fromLevel, fusedEquipment.level, delegate
				{
					// The panel is reset and the list rebuilt only after the level-up dialog
					// closes.
					ResetPanel();
					MonoInstance<RevolutionInventoryController>.Instance.fusionTabController.Init();
					NextTutorialSequence("Inventory_17");
				});
			}
			else
			{
				// Retry runs OnFusionButton again, which checks coins again and sends a new
				// request.
				AlertDialog.AnimateFinishedDelegate retryButtonAction = delegate
				{
					OnFusionButton(button);
				};
				Action action = delegate
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
				};
				// When the helper returns false, a yes/no dialog offering retry is shown.
				// Otherwise the helper was given action, which shows a confirm dialog with retry.
				if (!MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, action))
				{
					APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
				}
			}
		});
	}

	private void ResetPanel()
	{
		selectedEquipment = null;
		selectedRequireItem = null;
		materials.Clear();
		yugoState = YugoState.None;
		// All five slots go back to their empty sprite.
		foreach (GameObject slot in new List<GameObject> { selectedItem, requireItem, material1, material2, material3 })
		{
			slot.GetComponent<FusionHeaderThumb>().ResetSprite(true);
		}
	}

	private void NextTutorialSequence(string key)
	{
		// Advances only while a tutorial is running and waiting on this step, so calls outside the
		// tutorial do nothing.
		if (Main.TutorialManager.IsValidTutorialState() && Main.TutorialManager.GetCurrentTutorialSequenceKey() == key)
		{
			MonoInstance<RevolutionInventoryController>.Instance.StopDectectInput();
			Main.TutorialManager.NextSequence();
		}
	}
}
