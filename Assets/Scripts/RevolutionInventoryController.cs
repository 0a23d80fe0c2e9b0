/*
 * Runs the inventory scene: its header tabs switch between equipment, fusion and sell panels, and
 * its footer buttons pick an equipment or materials view. Awake registers the scene with the
 * shared managers, routes the escape key through whichever overlay is open, and starts the
 * tutorial sequence while the player's tutorial is incomplete. Start hides every panel and waits
 * for the character display to load before filling the equipment tab. Choices the player makes go
 * into selectedEquipmentList, which holds one entry per equipment type. Leaving the scene, by the
 * back button, escape or the last tutorial step, can first copy those choices onto the player,
 * then sends the equip request and changes scene once it succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RevolutionInventoryController : SceneInstance<RevolutionInventoryController>, ITutorialController
{
	public enum FooterButtonType
	{
		Weapon = 0,
		Shield = 1,
		Helm = 2,
		Suit = 3,
		Materials = 4
	}

	public enum HeaderButtonType
	{
		Equipment = 0,
		Fusion = 1,
		Sell = 2,
		Recycle = 3
	}

	/// <summary>
	/// Set by tutorial step Inventory_0 and used by Inventory_1 to Inventory_3, so those steps rely
	/// on Inventory_0 having run first.
	/// </summary>
	private GameObject newbieSwordThumb;

	private GameObject sellItem1;

	private GameObject sellItem2;

	/// <summary>
	/// Tutorial drag paths for the main, required and material fusion slots. They stay at
	/// Vector3.zero until the matching recording step (Inventory_7, 10 or 13) runs.
	/// </summary>
	private Vector3 startMainItem;

	private Vector3 endMainItem;

	private Vector3 startRequireItem;

	private Vector3 endRequireItem;

	private Vector3 startMaterialItem;

	private Vector3 endMaterialItem;

	/// <summary>
	/// Keeps the DetectInput coroutine looping; StopDectectInput clears it to end the loop.
	/// </summary>
	private bool isDetectedInput;

	public GameObject weaponButton;

	public GameObject shieldButton;

	public GameObject helmButton;

	public GameObject suitButton;

	public GameObject materialButton;

	public GameObject equipmentTab;

	public GameObject fusionTab;

	public GameObject sellTab;

	public GameObject recycleTab;

	public RevolutionMaterialController materialController;

	public RevolutionEquipmentTabController equipmentTabController;

	public RevolutionFusionTabController fusionTabController;

	public SellController sellController;

	public GameObject captionPanel;

	/// <summary>
	/// Set only by the display container's init callback in Start; SelectedEquimentTab fills the
	/// equipment tab only after this is true.
	/// </summary>
	private bool isLwfLoadComplete;

	public FooterButtonType currentFooterType;

	public HeaderButtonType currentHeaderType = HeaderButtonType.Recycle;

	/// <summary>
	/// Equipment the player picked but has not yet put on the player; AddSelectTolist keeps at most
	/// one entry per equipment type.
	/// </summary>
	public List<EquipmentInventory> selectedEquipmentList = new List<EquipmentInventory>();

	public RevolutionInventoryController()
	{
		startMainItem = Vector3.zero;
		endMainItem = Vector3.zero;
		startRequireItem = Vector3.zero;
		endRequireItem = Vector3.zero;
		startMaterialItem = Vector3.zero;
		endMaterialItem = Vector3.zero;
	}

	/// <summary>
	/// Handles one tutorial step by its key: it either points at a control or performs the click or
	/// drag that the step stands for. It returns false for the three drag steps (9, 12, 15), for
	/// the fusion, sell and back actions (17, 26, 29) and for the three save keys; every other key,
	/// including unknown ones, returns true.
	/// </summary>
	public bool OnSequenceDonePartial(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
	{
		switch (key)
		{
		case "Inventory_0":
			// Scans the equipment grid for the thumb whose equipment has refId 3. If none matches,
			// the field keeps its old value, which is null before this step first runs.
			equipmentTabController.gridd.GetChildList().ForEach(delegate(Transform thumb)
			{
				RevolutionEquipmentThumb component = thumb.GetComponent<RevolutionEquipmentThumb>();
				if (component.equipment.refId == 3)
				{
					newbieSwordThumb = thumb.gameObject;
				}
			});
			Main.TutorialManager.SetPositionOfPointer(newbieSwordThumb.transform.position);
			break;
		case "Inventory_1":
			newbieSwordThumb.GetComponent<RevolutionEquipmentThumb>().OnClick();
			break;
		case "Inventory_2":
			Main.TutorialManager.SetPositionOfPointer(newbieSwordThumb.transform.position);
			break;
		case "Inventory_3":
			newbieSwordThumb.GetComponent<RevolutionEquipmentThumb>().OnClick();
			break;
		case "Inventory_4":
			// Sends the equip request without changing scene, then points at the fusion tab.
			APISumit(false);
			Main.TutorialManager.SetPositionOfPointer(fusionTab.transform.position);
			break;
		case "Inventory_6":
			fusionTab.GetComponent<RevolutioHeaderButton>().Clicked();
			break;
		case "Inventory_7":
			// Records only the start and end positions of the first drag; step 9 uses them, so it
			// must come after this step.
			startMainItem = fusionTabController.GetGameObjectFromGridByItemRefID(InventoryType.Equipment, 3).transform.position;
			endMainItem = fusionTabController.fusionManage.selectedItem.transform.position;
			break;
		case "Inventory_9":
		{
			GameObject gameObjectFromGridByItemRefID3 = fusionTabController.GetGameObjectFromGridByItemRefID(InventoryType.Equipment, 3);
			// Turns on the grid item's collider so the player can drag it, then shows a pointer
			// that reappears after two idle seconds.
			gameObjectFromGridByItemRefID3.GetComponent<BoxCollider>().enabled = true;
			InitPointer(startMainItem, endMainItem, 2.5f, 0);
			StartDetectedInput();
			return false;
		}
		case "Inventory_10":
			// Same record-then-drag pattern as steps 7 and 9, this time for the item with refId
			// 999 and the required slot.
			startRequireItem = fusionTabController.GetGameObjectFromGridByItemRefID(InventoryType.Equipment, 999).transform.position;
			endRequireItem = fusionTabController.fusionManage.requireItem.transform.position;
			break;
		case "Inventory_12":
		{
			GameObject gameObjectFromGridByItemRefID2 = fusionTabController.GetGameObjectFromGridByItemRefID(InventoryType.Equipment, 999);
			gameObjectFromGridByItemRefID2.GetComponent<BoxCollider>().enabled = true;
			InitPointer(startRequireItem, endRequireItem, 2.5f, 0);
			StartDetectedInput();
			return false;
		}
		case "Inventory_13":
			// The material drag uses the Garbage inventory item with refId 1 and the fusion
			// panel's first material slot.
			startMaterialItem = fusionTabController.GetGameObjectFromGridByItemRefID(InventoryType.Garbage, 1).transform.position;
			endMaterialItem = fusionTabController.fusionManage.material1.transform.position;
			break;
		case "Inventory_15":
		{
			GameObject gameObjectFromGridByItemRefID = fusionTabController.GetGameObjectFromGridByItemRefID(InventoryType.Garbage, 1);
			gameObjectFromGridByItemRefID.GetComponent<BoxCollider>().enabled = true;
			InitPointer(startMaterialItem, endMaterialItem, 2.5f, 0);
			StartDetectedInput();
			return false;
		}
		case "Inventory_16":
			Main.TutorialManager.SetPositionOfPointer(fusionTabController.fusionManage.upgradeButton.transform.position);
			break;
		case "Inventory_17":
			fusionTabController.fusionManage.OnFusionButton(null);
			return false;
		case "Inventory_18":
			break;
		case "Inventory_18.1":
			Main.TutorialManager.SetPositionOfPointer(sellTab.transform.position);
			break;
		case "Inventory_19":
			// Switches the footer to materials before opening the sell tab, so the sell panel
			// opens on that view.
			materialButton.GetComponent<RevolutionFooterButton>().Clicked();
			sellTab.GetComponent<RevolutioHeaderButton>().Clicked();
			break;
		case "Inventory_20":
			Main.TutorialManager.SetPositionOfPointer(sellController.startButton.transform.position);
			break;
		case "Inventory_20.1":
			sellController.StartSell();
			break;
		case "Inventory_21":
			// Find returns null when no sell thumb has refId 1, so this step needs that item in
			// the sell grid.
			sellItem1 = sellController.grid.GetComponent<UIGrid>().GetChildList().Find((Transform x) => x.GetComponent<SellThumb>().item.refId == 1).gameObject;
			Main.TutorialManager.SetPositionOfPointer(sellItem1.transform.position);
			break;
		case "Inventory_22":
			sellItem1.GetComponent<SellThumb>().OnClick();
			break;
		case "Inventory_23":
			sellItem2 = sellController.grid.GetComponent<UIGrid>().GetChildList().Find((Transform x) => x.GetComponent<SellThumb>().item.refId == 2).gameObject;
			Main.TutorialManager.SetPositionOfPointer(sellItem1.transform.position);
			Main.TutorialManager.SetPositionOfPointer(sellItem2.transform.position);
			break;
		case "Inventory_24":
			sellItem2.GetComponent<SellThumb>().OnClick();
			break;
		case "Inventory_25":
			Main.TutorialManager.SetPositionOfPointer(sellController.sellButton.transform.position);
			break;
		case "Inventory_26":
			sellController.OnSellBtnClciked(sellController.sellButton);
			return false;
		case "Inventory_28":
		{
			// Points at the status bar's back button, using its position measured from its left
			// pivot.
			Vector3 pivotCenterOfObjectFromOtherPivot = MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(MonoInstance<StatusBar>.Instance.backButton.gameObject, CameraUtil.Pivot.Left);
			Main.TutorialManager.SetPositionOfPointer(pivotCenterOfObjectFromOtherPivot);
			break;
		}
		case "Inventory_29":
			OnClickBackButton(null);
			// Runs the normal back flow (confirm popup, then submit and scene change) and removes
			// the tutorial's delegate.
			Main.TutorialManager.ClearDelegate();
			return false;
		case "EquipNewbieSword_Save":
			return false;
		case "Fusion_Save":
			return false;
		case "Sell_Save":
			return false;
		}
		return true;
	}

	private void StartDetectedInput()
	{
		StartCoroutine(DetectInput());
	}

	public void StopDectectInput()
	{
		isDetectedInput = false;
		StopCoroutine("DetectInput");
		DestroyPointer();
	}

	/// <summary>
	/// Shows the tutorial pointer after two seconds without input and hides it again whenever any
	/// key is held, so it only shows while the player is idle. For example, pressing at 1.5 s
	/// resets the timer to 2, and the pointer then appears at 3.5 s if there is no further input.
	/// The loop ends only once isDetectedInput turns false.
	/// </summary>
	private IEnumerator DetectInput()
	{
		bool isShow = false;
		float counting = 2f;
		isDetectedInput = true;
		while (isDetectedInput)
		{
			counting -= Time.deltaTime;
			if (counting <= 0f && !isShow)
			{
				ShowPointer();
				isShow = true;
			}
			if (Input.anyKey)
			{
				counting = 2f;
				isShow = false;
				HidePointer();
			}
			yield return null;
		}
	}

	/// <summary>
	/// Only startPos is passed on, to the pointer controller's double-tap setup.
	/// </summary>
	private new void InitPointer(Vector3 startPos, Vector3 endPos, float duration, int round = 0, float startDelay = 0f)
	{
		MonoInstance<TweenPointerController>.Instance.InitDoubleTap(startPos);
	}

	private void ShowPointer()
	{
		MonoInstance<TweenPointerController>.Instance.Show();
	}

	private void HidePointer()
	{
		MonoInstance<TweenPointerController>.Instance.Hide();
	}

	private void DestroyPointer()
	{
		MonoInstance<TweenPointerController>.Instance.Destroy();
	}

	/// <summary>
	/// base.Awake runs first, then the scene is set, because the sprite sheet and sound setup below
	/// are keyed by the scene's name.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		Main.GameManager.onScene = GameManager.Scene.Inventory;
		MonoInstance<SpriteSheetUtil>.Instance.Init(Main.GameManager.onScene.ToString());
		Main.SoundManager.SoundUtilInit(Main.GameManager.onScene.ToString());
		MonoInstance<HelpButton>.Instance.Init();
		MonoInstance<StatusBar>.Instance.Init();
		MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("scene_inventory"));
		// During a valid tutorial state the back button gets no handler, and the tutorial's
		// Inventory_29 step drives the back action.
		if (!Main.TutorialManager.IsValidTutorialState())
		{
			MonoInstance<StatusBar>.Instance.AddOnClickToBackButton(OnClickBackButton);
		}
		// Escape follows the open overlay: it clicks the purchase back button or the help dim
		// while that panel is open, and goes back to OnAndroidBackButton when the panel closes.
		base.keyEscape = OnAndroidBackButton;
		MonoInstance<StatusBar>.Instance.AddOnClickToPurchaseBackButton(delegate
		{
			base.keyEscape = OnAndroidBackButton;
		});
		MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton(delegate
		{
			base.keyEscape = delegate
			{
				UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
			};
		});
		MonoInstance<HelpButton>.Instance.AddOnClickToOpenHelpPanel(delegate
		{
			base.keyEscape = delegate
			{
				UIEventListener.Get(MonoInstance<HelpButton>.Instance.dim).onClick(MonoInstance<HelpButton>.Instance.dim);
			};
		});
		MonoInstance<HelpButton>.Instance.AddOnClickToClosePanel(delegate
		{
			base.keyEscape = OnAndroidBackButton;
		});
		if (!Main.GameManager.player.isTutorialComplete)
		{
			Main.TutorialManager.StartSequence(OnSequenceDone);
		}
	}

	protected override void Start()
	{
		DisableAllTab();
		// The header click runs before the display container has loaded. SelectedEquimentTab then
		// only activates the tab, and the init callback below calls it again once
		// isLwfLoadComplete is true so the tab is filled.
		equipmentTab.GetComponent<RevolutioHeaderButton>().Clicked();
		equipmentTabController.informationPanel.displayContainer.Init(delegate
		{
			isLwfLoadComplete = true;
			SelectedEquimentTab();
		});
	}

	public bool OnSequenceDone(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
	{
		return OnSequenceDonePartial(key, currentSequence, currentSequenceType);
	}

	protected override void Update()
	{
		base.Update();
	}

	public void OnAndroidBackButton()
	{
		OnClickBackButton(null);
	}

	/// <summary>
	/// With pending selections the player is asked whether to equip them first. Either answer ends
	/// in APISumit, which sends the player's current four slots and then changes scene.
	/// </summary>
	private void OnClickBackButton(GameObject button)
	{
		if (selectedEquipmentList.Count > 0)
		{
			ShowConfirmEquipPopup(delegate
			{
				APISumit();
			});
		}
		else
		{
			APISumit();
		}
	}

	/// <summary>
	/// On yes, each selection is copied into the player's slot for its type before the callback
	/// runs. On no, the callback runs and the selections are left as they are.
	/// </summary>
	private void ShowConfirmEquipPopup(Action callback)
	{
		AlertDialog.ShowYesNoPopup(Localization.Get("dialog_inventory_equip_title"), Localization.Get("dialog_inventory_equip_detail"), delegate
		{
			selectedEquipmentList.ForEach(delegate(EquipmentInventory x)
			{
				switch (x.equipmentType)
				{
				case EquipmentType.Helm:
					Main.GameManager.player.helm = x;
					break;
				case EquipmentType.Suite:
					Main.GameManager.player.suite = x;
					break;
				case EquipmentType.Weapon:
					Main.GameManager.player.weapon = x;
					break;
				case EquipmentType.Shield:
					Main.GameManager.player.shield = x;
					break;
				}
			});
			callback();
		}, delegate
		{
			callback();
		});
	}

	/// <summary>
	/// Picks where to go after the fade, checked in this order: the ready-for-play panel goes to
	/// World, an unfinished tutorial goes to Home through the tutorial manager, opening from Status
	/// returns to Status, and everything else goes to Home.
	/// </summary>
	private void ShowFader()
	{
		ShowSceneFader(true, delegate
		{
			if (Main.GameManager.isOpenReadyForPlayPanel)
			{
				Main.GameManager.ChangeScene(GameManager.Scene.World);
			}
			else if (!Main.GameManager.player.isTutorialComplete)
			{
				Main.TutorialManager.ChangeScene(GameManager.Scene.Home);
			}
			else if (Main.GameManager.isOpenFromStatus)
			{
				Main.GameManager.ChangeScene(GameManager.Scene.Status);
			}
			else
			{
				Main.GameManager.ChangeScene(GameManager.Scene.Home);
			}
		});
	}

	/// <summary>
	/// Same routing as ShowFader, but it stays put during a valid tutorial state and has no
	/// unfinished-tutorial branch.
	/// </summary>
	private void BackToHome(GameObject button)
	{
		ShowSceneFader(true, delegate
		{
			if (Main.TutorialManager.IsValidTutorialState())
			{
				return;
			}
			if (Main.GameManager.isOpenReadyForPlayPanel)
			{
				Main.GameManager.ChangeScene(GameManager.Scene.World);
			}
			else if (Main.GameManager.isOpenFromStatus)
			{
				Main.GameManager.ChangeScene(GameManager.Scene.Status);
			}
			else
			{
				Main.GameManager.ChangeScene(GameManager.Scene.Home);
			}
		});
	}

	/// <summary>
	/// Sends the ids of all four equipped slots, so every slot on the player must hold an item. On
	/// success it refreshes the player from the response, runs action, and changes scene unless
	/// submitAndChangeScene is false. On failure the default code handler is tried first; if it
	/// does not take the code, a yes/no dialog offers a retry, which calls this method again with
	/// the same arguments.
	/// </summary>
	public void APISumit(bool submitAndChangeScene = true, Action action = null)
	{
		APILoadingDialog load = new APILoadingDialog();
		load.StartAPILoading();
		Player player = Main.GameManager.player;
		InventoryEquipRequest parameter = new InventoryEquipRequest(player.weapon.id, player.helm.id, player.shield.id, player.suite.id);
		MonoSingleton<InventoryAPI>.Instance.Equip(parameter, delegate(int code, string message, InventoryEquipData inventoryEquipData)
		{
			load.StopAPILoading();
			if (API_Code.CodeIsSuccess(code))
			{
				Main.GameManager.player.UpdatePlayer(inventoryEquipData);
				if (action.IsNotNull())
				{
					action();
				}
				if (submitAndChangeScene)
				{
					ShowFader();
				}
			}
			else
			{
				AlertDialog.AnimateFinishedDelegate retryButtonAction = delegate
				{
					APISumit(submitAndChangeScene, action);
				};
				Action action2 = delegate
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
				};
				bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, action2);
				if (!handled)
				{
					APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
				}
			}
		});
	}

	/// <summary>
	/// Hides the header states and every panel. Footer button states are left as they are.
	/// </summary>
	public void DisableAllTab()
	{
		DisableAllHeader();
		DisableAllPanel();
	}

	public void DisableAllPanel()
	{
		materialController.gameObject.SetActive(false);
		equipmentTabController.gameObject.SetActive(false);
		fusionTabController.gameObject.SetActive(false);
		sellController.gameObject.SetActive(false);
	}

	public void DisableAllHeader()
	{
		equipmentTab.GetComponent<RevolutioHeaderButton>().DisableStance();
		fusionTab.GetComponent<RevolutioHeaderButton>().DisableStance();
		sellTab.GetComponent<RevolutioHeaderButton>().DisableStance();
	}

	public void DisableAllFooter()
	{
		weaponButton.GetComponent<RevolutionFooterButton>().DisableStance();
		shieldButton.GetComponent<RevolutionFooterButton>().DisableStance();
		helmButton.GetComponent<RevolutionFooterButton>().DisableStance();
		suitButton.GetComponent<RevolutionFooterButton>().DisableStance();
		materialButton.GetComponent<RevolutionFooterButton>().DisableStance();
	}

	public void SelectedSellTab()
	{
		sellController.gameObject.SetActive(true);
		sellController.Init();
	}

	public void SelectedFusionTab()
	{
		fusionTabController.gameObject.SetActive(true);
		fusionTabController.Init();
	}

	/// <summary>
	/// In Materials footer mode it shows the material panel instead. The equipment tab's display
	/// and footer are set only after the display has loaded.
	/// </summary>
	public void SelectedEquimentTab()
	{
		if (currentFooterType == FooterButtonType.Materials)
		{
			ChangeToMaterialFooter();
			return;
		}
		equipmentTabController.gameObject.SetActive(true);
		if (isLwfLoadComplete)
		{
			equipmentTabController.informationPanel.displayContainer.SetCharacterEquipmentSet();
			ChangeToEquipmentFooterTab();
		}
	}

	public void ChangeToMaterialFooter()
	{
		materialController.gameObject.SetActive(true);
		materialController.Init();
	}

	public void ChangeToEquipmentFooterTab()
	{
		equipmentTabController.gameObject.SetActive(true);
		equipmentTabController.Init();
	}

	/// <summary>
	/// Replaces any entry of the same type. For example, if the list holds Helm A and Helm B is
	/// added, A is removed and B is appended at the end.
	/// </summary>
	public void AddSelectTolist(EquipmentInventory equipment)
	{
		EquipmentInventory equipmentInventory = selectedEquipmentList.Find((EquipmentInventory x) => x.equipmentType == equipment.equipmentType);
		if (equipmentInventory.IsNotNull())
		{
			selectedEquipmentList.Remove(equipmentInventory);
			selectedEquipmentList.Add(equipment);
		}
		else
		{
			selectedEquipmentList.Add(equipment);
		}
	}

	/// <summary>
	/// Matches by equipment type, not id, so it removes whatever selection holds that slot.
	/// </summary>
	public void RemoveSelectFromlist(EquipmentInventory equipment)
	{
		EquipmentInventory equipmentInventory = selectedEquipmentList.Find((EquipmentInventory x) => x.equipmentType == equipment.equipmentType);
		if (equipmentInventory.IsNotNull())
		{
			selectedEquipmentList.Remove(equipmentInventory);
		}
	}

	public void RemoveSelectedTypeEquipmentFromSelectList(EquipmentType type)
	{
		EquipmentInventory equipmentInventory = selectedEquipmentList.Find((EquipmentInventory x) => x.equipmentType == type);
		if (equipmentInventory.IsNotNull())
		{
			selectedEquipmentList.Remove(equipmentInventory);
		}
	}

	/// <summary>
	/// Matches by id, unlike the type-based removals above.
	/// </summary>
	public bool CheckMatchedItem(EquipmentInventory equipment)
	{
		return selectedEquipmentList.Find((EquipmentInventory x) => x.id == equipment.id).IsNotNull();
	}

	public bool CheckPlayerEquipedItem(EquipmentInventory equipment)
	{
		Player player = Main.GameManager.player;
		if (equipment.id == player.helm.id || equipment.id == player.suite.id || equipment.id == player.weapon.id || equipment.id == player.shield.id)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Types other than the four listed leave the player unchanged.
	/// </summary>
	public void SetPlayerEquipment(EquipmentInventory eq)
	{
		switch (eq.equipmentType)
		{
		case EquipmentType.Helm:
			Main.GameManager.player.helm = eq;
			break;
		case EquipmentType.Suite:
			Main.GameManager.player.suite = eq;
			break;
		case EquipmentType.Weapon:
			Main.GameManager.player.weapon = eq;
			break;
		case EquipmentType.Shield:
			Main.GameManager.player.shield = eq;
			break;
		}
	}
}
