/*
 * SetSelling rebuilds the thumb grid and switches between the start and sell buttons. SelectItem
 * toggles items in selectedItems, but only while selling. The sell button opens a confirm dialog
 * with the selection, and ServerSyncSellItem sends the selection to the server. On success the
 * player is updated, and Init returns the tab to browsing with a fresh list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The inventory's sell tab: lists the items of the chosen category; in selling mode the player picks items and sells them for coins.
public class SellController : MonoBehaviour
{
	public GameObject grid;
	public GameObject startButton;
	public GameObject sellButton;
	public bool isSelling;
	/// <summary>
	/// The items picked for sale, emptied on every switch of mode.
	/// </summary>
	public List<ItemInventory> selectedItems = new List<ItemInventory>();

	public void Init()
	{
		SetSelling(false);
	}

	public void StartSell(GameObject button = null)
	{
		SetSelling(true);
	}

	private void SetSelling(bool selling)
	{
		isSelling = selling;
		// Every switch into or out of selling drops the selection and rebuilds the thumbs, so no
		// thumb shows an old selection.
		selectedItems.Clear();
		startButton.SetActive(!selling);
		sellButton.SetActive(selling);
		MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(grid);
		GameObject thumbPrefab = Resources.Load("Prefabs/SellThumb") as GameObject;
		foreach (ItemInventory item in GetItems())
		{
			MonoSingleton<GameObjectUtil>.Instance.AddChild(grid, thumbPrefab).GetComponent<SellThumb>().Init(item);
		}
		grid.GetComponent<UIGrid>().enabled = true;
	}

	// The items of the chosen category that are not worn.
	private List<ItemInventory> GetItems()
	{
		RevolutionInventoryController controller = MonoInstance<RevolutionInventoryController>.Instance;
		Player player = Main.GameManager.player;
		// The materials category lists every garbage item, and the equipment categories filter by
		// the footer's equipment type.
		if (controller.currentFooterType == RevolutionInventoryController.FooterButtonType.Materials)
		{
			return player.inventories.playerGarbageList.ConvertAll(garbage => (ItemInventory)garbage);
		}
		// Items worn in the four slots are matched by id and left out of the list.
		List<int> equippedIDs = new List<int> { player.weapon.id, player.shield.id, player.helm.id, player.suite.id };
		return player.inventories.GetEquipmentByType(controller.equipmentTabController.ConvertFooterToEquipmentType())
			.FindAll(equipment => !equippedIDs.Contains(equipment.id))
			.ConvertAll(equipment => (ItemInventory)equipment);
	}

	public void SelectItem(SellThumb thumb)
	{
		if (!isSelling)
		{
			return;
		}
		// Remove returns false when the item was not picked, so one tap adds it and a second tap
		// removes it.
		if (!selectedItems.Remove(thumb.item))
		{
			selectedItems.Add(thumb.item);
		}
		// The thumb's selected look follows the list, not the tap.
		thumb.SetSelected(selectedItems.Contains(thumb.item));
	}

	public void OnSellBtnClciked(GameObject button)
	{
		// With nothing picked, no dialog opens.
		if (selectedItems.Count == 0)
		{
			return;
		}
		GameObject dialogPrefab = Resources.Load("Prefabs/SellConfirmDialog") as GameObject;
		GameObject dialog = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<CameraUtil>.Instance.GetUIRoot(), dialogPrefab);
		dialog.GetComponent<SellConfirmDialog>().Init(selectedItems);
	}

	public void ServerSyncSellItem()
	{
		APILoadingDialog loading = new APILoadingDialog();
		loading.StartAPILoading();
		// The request gets its own copy of the selection.
		InventorySellRequest request = new InventorySellRequest { inventory = new List<ItemInventory>(selectedItems) };
		MonoSingleton<InventoryAPI>.Instance.Sell(request, delegate(int code, string message, InventoryResultData inventoryData)
		{
			loading.StopAPILoading();
			if (API_Code.CodeIsSuccess(code))
			{
				Main.GameManager.player.UpdatePlayer(inventoryData);
				MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
				// Init clears the selection and rebuilds the list from the updated player.
				Init();
			}
			else
			{
				// Retry sends the current selection again, which a failure leaves unchanged.
				AlertDialog.AnimateFinishedDelegate retryButtonAction = ServerSyncSellItem;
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
}
