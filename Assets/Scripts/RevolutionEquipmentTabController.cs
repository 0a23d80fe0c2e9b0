/*
 * Runs the equipment tab of the inventory. It lists the player's equipment of the type picked by
 * the footer button in a reusable scroll view and keeps references to the thumbnail of the worn
 * piece and the selected one, which the thumbnails set themselves. The preview button shows the
 * selected piece, or else the worn piece of the current type. Init starts the coroutine that
 * rebuilds the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class RevolutionEquipmentTabController : MonoBehaviour
{
	public PlayerInformationController informationPanel;
	public UIGrid gridd;
	public UIScrollView scrollView;
	public ReuseScrollView reuseScrollView;
	public GameObject thumb;
	public RevolutionEquipmentThumb equipedEquipment, selectedEquipment;
	public InventoryPreviewSet previewPanel;

	public GameObject previewButton;

	public MiniLoading load;
	public int selectedID;

	public void Start()
	{
		UIEventListener.Get(previewButton).onClick += OnPreview;
	}

	/// <summary>
	/// A selected thumbnail's path wins. Without one, the worn piece for the footer type is used,
	/// and "Newbie" stays when the footer type is none of the four.
	/// </summary>
	private void OnPreview(GameObject go)
	{
		var type = "Newbie";
		if (selectedEquipment.IsNotNull())
		{
			type = selectedEquipment.equipment.path;
		}
		else
		{
			switch (MonoInstance<RevolutionInventoryController>.Instance.currentFooterType)
			{
				case RevolutionInventoryController.FooterButtonType.Helm:
					type = Main.GameManager.player.helm.path;
					break;
				case RevolutionInventoryController.FooterButtonType.Suit:
					type = Main.GameManager.player.suite.path;
					break;
				case RevolutionInventoryController.FooterButtonType.Weapon:
					type = Main.GameManager.player.weapon.path;
					break;
				case RevolutionInventoryController.FooterButtonType.Shield:
					type = Main.GameManager.player.shield.path;
					break;
			}
		}
		var equipmentSet = Singleton<InventoryModelContainer>.Instance.GetEquipmentSet(type);
		previewPanel.Preview(equipmentSet);

	}

	public void Init()
	{
		StartCoroutine(LoadItemthumb());
	}


	/// <summary>
	/// The panel is switched off while the list is rebuilt so partly built rows are not drawn.
	/// References are cleared before the scroll view is filled so thumbnails can set them again.
	/// Grid layout and scroll reset wait for the end of the frame.
	/// </summary>
	IEnumerator LoadItemthumb()
	{
		load.StartLoad();
		scrollView.gameObject.GetComponent<UIPanel>().enabled = false;
		ResetPanel();
		var equipmentInventoryList = Main.GameManager.player.inventories.GetEquipmentByType(ConvertFooterToEquipmentType()).Cast<AbstractThumbData>().ToList();
		reuseScrollView.Init(equipmentInventoryList);
		yield return new WaitForEndOfFrame();
		gridd.enabled = true;
		scrollView.ResetPosition();
		scrollView.gameObject.GetComponent<UIPanel>().enabled = true;
		load.StopLoad();	
	}

	/// <summary>
	/// Any footer type other than the four maps to Helm.
	/// </summary>
	public EquipmentType ConvertFooterToEquipmentType()
	{
		switch (MonoInstance<RevolutionInventoryController>.Instance.currentFooterType)
		{
			case RevolutionInventoryController.FooterButtonType.Helm:
				return EquipmentType.Helm;
			case RevolutionInventoryController.FooterButtonType.Suit:
				return EquipmentType.Suite;
			case RevolutionInventoryController.FooterButtonType.Weapon:
				 return EquipmentType.Weapon;
			case RevolutionInventoryController.FooterButtonType.Shield:
				return EquipmentType.Shield;
			default:
				return EquipmentType.Helm;
		}
	}

	public void ClearEquipThumbSelectedIcon()
	{
		if (selectedEquipment.IsNotNull())
		{
			selectedEquipment.seletedSprite.gameObject.SetActive(false);
		}
	}

	public void ClearSelectedStance()
	{
		if (selectedEquipment.IsNotNull())
		{
			selectedEquipment.IsSelected = false;
		}
	}

	public void ClearEquipthumbEquipedIcon()
	{
		if (equipedEquipment.IsNotNull())
		{
			equipedEquipment.equipedSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Refreshes the information panel and drops both thumbnail references; the sprites on the old
	/// thumbnails are left as they are.
	/// </summary>
	public void ResetPanel()
	{
		informationPanel.Init();
		equipedEquipment = null;
		selectedEquipment = null;
	}
}
