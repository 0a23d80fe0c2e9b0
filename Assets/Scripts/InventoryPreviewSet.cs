/*
 * Previews an equipment set on a separate character display, then restores the inventory's own
 * display when closed. Preview hides the inventory information panel, shows this container, marks
 * how the set differs and, after a 0.3-second hide-to-load step, dresses the preview character
 * piece by piece. Closing reverses this: the preview is hidden, and the inventory panel is reset
 * and dressed again with the currently selected equipment.
 */
using LWF;
using System;
using System.Collections.Generic;
using UnityEngine;

public class InventoryPreviewSet : MonoBehaviour
{
	private const float CHARACTER_LOADING_TIME = 0.4f;

	public GameObject container;

	public MiniLoading miniLoad;

	public PlayerInformationController information;

	public GameObject closeBtn;

	public List<EquipmentInventory> oldList;

	private bool isInited;

	/// <summary>
	/// Wires the close button and initialises the preview display, deactivating it once its init
	/// completes, so it stays hidden until Preview.
	/// </summary>
	private void Start()
	{
		UIEventListener.Get(this.closeBtn).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(this.closeBtn).onClick, new UIEventListener.VoidDelegate(this.CloseClick));
		this.information.displayContainer.StepBack();
		this.information.displayContainer.Init(delegate
		{
			this.information.displayContainer.gameObject.SetActive(false);
		});
	}

	public void Preview(List<EquipmentInventory> set)
	{
		MonoInstance<RevolutionInventoryController>.Instance.equipmentTabController.informationPanel.gameObject.SetActive(false);
		this.information.displayContainer.gameObject.SetActive(true);
		this.container.SetActive(true);
		this.information.Init();
		this.information.CheckSetDifferent(set);
		this.information.displayContainer.StepBack();
		if (!this.isInited)
		{
			this.isInited = true;
		}
		this.information.displayContainer.HideCharacterToLoad(delegate
		{
			this.SetEquipmentList(set);
		}, 0.3f);
	}

	private void SetEquipmentList(List<EquipmentInventory> set)
	{
		set.ForEach(delegate(EquipmentInventory x)
		{
			UnityEngine.Debug.Log("EQUIPMENT NAME " + x.name);
			this.information.displayContainer.SetCharacterEquipmentPiece(x);
		});
	}

	private void CloseClick(GameObject go)
	{
		this.container.SetActive(false);
		this.information.displayContainer.gameObject.SetActive(false);
		this.RestoreEquipmentList();
	}

	public void RestoreEquipmentList()
	{
		PlayerInformationController informationPanel = MonoInstance<RevolutionInventoryController>.Instance.equipmentTabController.informationPanel;
		informationPanel.gameObject.SetActive(true);
		informationPanel.displayContainer.StepBack();
		informationPanel.displayContainer.SetCharacterEquipmentSet();
		// Pieces are applied only after the character is reset to its base set and the
		// hide-to-load delay has passed.
		informationPanel.displayContainer.HideCharacterToLoad(delegate
		{
			MonoInstance<RevolutionInventoryController>.Instance.selectedEquipmentList.ForEach(delegate(EquipmentInventory x)
			{
				informationPanel.displayContainer.SetCharacterEquipmentPiece(x);
			});
		}, 0.3f);
	}
}
