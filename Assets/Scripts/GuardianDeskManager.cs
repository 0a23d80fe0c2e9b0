/*
 * Builds five deck objects under the grid and keeps the player's GuardiansDeck lists in step with
 * the Desk slot views as guardians are added, removed, swapped, or slots are unlocked. _petDesk is
 * the player's own deck list reference, so every edit here changes player data directly. Each
 * Desk's remove, click and swap events are hooked through addDelegateDesk. Add and remove results
 * are reported to the GuardianDeskController that sits four transforms above the grid. Unlocking
 * runs OnClickUnlock, then UnlockGuardiansSlot, then the panel's OnClickButtonUnlock, then
 * SubmitUnlockSlot, then UnlockDeck. _deskIndex, set by the controller, picks the deck that
 * remove, swap and review act on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuardianDeskManager
{
    public delegate void Action(int petID, int deskIndex);
    public delegate void ActionChangeScene(GameManager.Scene SceneName);
    public delegate void ActionRemoved();
    public delegate void ActionShowGuardian(Guardians pet);
    public event ActionRemoved RefreshView;
    public event ActionRemoved HideGuardian;
    public event ActionRemoved ShowGuardian;
	public event ActionShowGuardian OnClickGuardianInDeck;
    private UIGrid _deskGrid;
    private List<GuardiansDeck> _petDesk;
    private int _deskIndex;
    private GuardianDeskController _goParent;
    /// <summary>
    /// Always false here and never read.
    /// </summary>
    private bool _actionEvent = false;
    /// <summary>
    /// False when the player has no deck list; GetCurrentDesk then returns null, which makes the
    /// controller's Update return early.
    /// </summary>
    private bool _currentDeskIsOn;
    private int _petSlot;
    private UnlockWayCondition _unlockPanel;
    /// <summary>
    /// Last guardian forwarded by OnClickGuardain, used to drop repeated clicks on the same
    /// guardian.
    /// </summary>
    private Guardians _currentGuardian;


    public void Init(UIGrid panel)
    {
        _deskGrid = panel;
        // Relies on the grid sitting exactly four levels below the object that carries
        // GuardianDeskController.
        _goParent = _deskGrid.transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject.GetComponent<GuardianDeskController>();
        GameObject guardiansPrefab = Resources.Load("Prefabs/Desk") as GameObject;
        // Always adds five deck prefabs, whatever the number of saved decks.
        for (int index = 0; index < 5; index++)
        {
            GameObject choooooseG = GameObjectUtil.Instance.AddChild(_deskGrid.gameObject, guardiansPrefab);
            choooooseG.GetComponent<UIGrid>();
            _deskGrid.enabled = true;
        }

        if (Main.GameManager.player.guardians.guardiansDeckList != null)
        {
            _petDesk = Main.GameManager.player.guardians.guardiansDeckList;
			_currentDeskIsOn = true;
            GetDeskFromPlayer();
        }
		else 
		{	
			_currentDeskIsOn = false;	
		}
        // Returning from the purchase panel shows the guardians again, which undoes the
        // HideGuardian raised before purchase panels open.
        MonoInstance<StatusBar>.Instance.AddOnClickToPurchaseBackButton(OnClickBackButtonToNormalStage);
    }

    public UnlockWayCondition unlockPanel
    {
        set { _unlockPanel = value; }
    }

    public void currentScene(GameManager.Scene scene)
    {
       
    }

    private void OnClickBackButtonToNormalStage(GameObject button)
    {
        if (ShowGuardian != null)
        {
            ShowGuardian();
        }
    }   
 
    /// <summary>
    /// For each saved deck, finds the grid child at its deckIndex and fills slot views from the
    /// list by position, hooking the events of every slot that holds a guardian. It then numbers
    /// the slots 0, 1, 2 and so on, hides the lock icon, and locks or unlocks each slot from the
    /// player's guardianSlots entry at the same position. That position-based lookup means an
    /// unlock applies to that slot in every deck.
    /// </summary>
    private void GetDeskFromPlayer()
    {
        for (int count = 0; count < _petDesk.Count; count++)
        {
            UIGrid smallGrid = _deskGrid.GetChild(_petDesk[count].deckIndex).GetComponent<UIGrid>();
            GuardiansDeck guardiansDecks = _petDesk[count];
            for (int petIndex = 0; petIndex < guardiansDecks.guardiansList.Count; petIndex++)
            {
                Guardians guardian = guardiansDecks.guardiansList[petIndex];
                if (guardian != null)
                {
                    UIWidget get = smallGrid.GetChild(petIndex).GetComponent<UIWidget>();
                    Desk check = get.GetComponent<Desk>();
                
                    check.init(guardian);

                    addDelegateDesk(check);

                }
            }

            int index = 0;
            _petSlot = 0;
            foreach (Transform desk in smallGrid.GetChildList())
            {

                GameObject lockIcon = GameObjectUtil.Instance.FindChildGameObject(desk.gameObject, "LockIcon");
                Desk isDesk = desk.gameObject.GetComponent<Desk>();
                isDesk.slotIndex = _petSlot;
                _petSlot++;
                lockIcon.SetActive(false);
                if (Main.GameManager.player.guardians.guardianSlots[index].isUnlock)
                {
                    isDesk.unlockDesk();
                    // Removing a handler that was never added does nothing, so an unlocked slot
                    // ends up with no unlock handler.
                    isDesk.OnClickUnlock -= OnClickUnlock;
                    isDesk.AnimationSlotReadyUnlock(false);
                }
                else
                {
                    isDesk.lockDesk();
                    isDesk.OnClickUnlock += OnClickUnlock;
                    // Locked slots 1 and 2 show their required level, and they play the
                    // ready-to-unlock animation only once the player's level reaches it.
                    if (index == 2)
                    {
                        isDesk.AnimationSlotReadyUnlock((int)Main.GameManager.player.level >= PGConstants.THIRD_GUARDIAN_SLOT_UNLOCK_LEVEL_NEED);
                        isDesk.SetLevelLabel(PGConstants.THIRD_GUARDIAN_SLOT_UNLOCK_LEVEL_NEED);
                    }
                    else if (index == 1)
                    {
                        isDesk.AnimationSlotReadyUnlock((int)Main.GameManager.player.level >= PGConstants.SECOND_GUARDIAN_SLOT_UNLOCK_LEVEL_NEED);
                        isDesk.SetLevelLabel(PGConstants.SECOND_GUARDIAN_SLOT_UNLOCK_LEVEL_NEED);
                    }
                }
                index++;
            }
        }
    }

	/// <summary>
	/// Forwards a click only when it names a guardian other than the last one forwarded; with no
	/// listener, _currentGuardian is left unchanged.
	/// </summary>
	private void OnClickGuardain(Guardians pet)
	{
        Debug.Log("pet: name = " + pet.name);
		if (OnClickGuardianInDeck != null && pet != _currentGuardian)
		{
			OnClickGuardianInDeck(pet);
            _currentGuardian = pet;
		}
	}


    /// <summary>
    /// Marks the slot unlocked on the player, then re-applies the lock state of the first three
    /// slot views in every saved deck from guardianSlots.
    /// </summary>
    private void UnlockDeck(int slotIndex)
    {
        Main.GameManager.player.guardians.guardianSlots[slotIndex].isUnlock = true;
        for (int count = 0; count < _petDesk.Count; count++)
        {
            UIGrid smallGrid = _deskGrid.GetChild(_petDesk[count].deckIndex).GetComponent<UIGrid>();
            for (int index = 0; index < 3; index++)
            {
                Desk getDesk = smallGrid.GetChild(index).gameObject.GetComponent<Desk>();
                if (Main.GameManager.player.guardians.guardianSlots[index].isUnlock)
                {
                    getDesk.unlockDesk();
                }
                else 
                {
                    getDesk.lockDesk();
                }
            }
        }
    }

	/// <summary>
	/// Chooses slot 1 if it is still locked, and otherwise slot 2; slot 0 is never offered. If the
	/// player's level is below that slot's requirement, it shows an alert and returns without
	/// hiding the guardians. Otherwise it loads the slot's coin and diamond prices into the unlock
	/// panel, shows the panel, and hides the guardians.
	/// </summary>
	public void UnlockGuardiansSlot()
	{	
		int slotIndex = 0;
		UIGrid smallGrid = _deskGrid.GetChild(_petDesk[0].deckIndex).GetComponent<UIGrid>();
		if (!Main.GameManager.player.guardians.guardianSlots[1].isUnlock)
		{
			slotIndex = 1;
		}
		else
		{
			slotIndex = 2;
		}

        // For example, with slot 1 already unlocked and the level at or above the third-slot
        // requirement, the panel opens with the third-slot prices and slot = 2.
        if (slotIndex == 2)
        {
            if ((int)Main.GameManager.player.level >= PGConstants.THIRD_GUARDIAN_SLOT_UNLOCK_LEVEL_NEED)
            {
                _unlockPanel.coinPrices = PGConstants.THIRD_GUARDIAN_SLOT_UNLOCK_COIN_PRICE;
                _unlockPanel.dimonPrices = PGConstants.THIRD_GUARDIAN_SLOT_UNLOCK_DIAMOND_PRICE;
                _unlockPanel.slot = slotIndex;
                _unlockPanel.visible = true;
            }
            else
            {
                checkLevelToUpgradeDeck(Localization.Get("dialog_guardian_expand_no_lv_detail"), new List<AlertDialog.ButtonType>() { AlertDialog.ButtonType.Confirm });
                return;
            }
        }
        else if (slotIndex == 1)
        {
            if ((int)Main.GameManager.player.level >= PGConstants.SECOND_GUARDIAN_SLOT_UNLOCK_LEVEL_NEED)
            {
                _unlockPanel.coinPrices = PGConstants.SECOND_GUARDIAN_SLOT_UNLOCK_COIN_PRICE;
                _unlockPanel.dimonPrices = PGConstants.SECOND_GUARDIAN_SLOT_UNLOCK_DIAMOND_PRICE;
                _unlockPanel.slot = slotIndex;
                _unlockPanel.visible = true;
            }
            else
            {
                checkLevelToUpgradeDeck(Localization.Get("dialog_guardian_expand_no_lv_detail"), new List<AlertDialog.ButtonType>() { AlertDialog.ButtonType.Confirm });
                return;
            }
        }

        if (HideGuardian != null)
        {
            HideGuardian();
        }
	}

    /// <summary>
    /// Compares the player's coins or diamonds with the price on the panel. If there is not enough,
    /// it opens the matching purchase panel and hides the guardians; otherwise it submits the
    /// unlock. The panel's 0-based slot is sent as slot + 1, so panel slot 2 is requested as 3.
    /// </summary>
    public void OnClickButtonUnlock(PriceType priceType)
    {
        if (priceType == PriceType.Coin)
        {
            if ((int)Main.GameManager.player.playerCoin < _unlockPanel.coinPrices)
            {
                MonoInstance<StatusBar>.Instance.OpenPanel(StatusBar.PurchasePanelType.Coin);
                if (HideGuardian != null)
                {
                    HideGuardian();
                }
            }
            else
            {
                SubmitUnlockSlot(_unlockPanel.slot + 1, PriceType.Coin);
            }
        }
        else if (priceType == PriceType.Diamond)
        {
            if ((int)Main.GameManager.player.playerDiamond < _unlockPanel.dimonPrices)
            {
                MonoInstance<StatusBar>.Instance.OpenPanel(StatusBar.PurchasePanelType.Diamond);
                if (HideGuardian != null)
                {
                    HideGuardian();
                }
            }
            else
            {
                SubmitUnlockSlot(_unlockPanel.slot + 1, PriceType.Diamond);
            }
        }
        // Runs on every path, including a price type that is neither coin nor diamond.
        _unlockPanel.visible = false;
    }

    /// <summary>
    /// Shows a loading indicator and sends the unlock request. On success it logs analytics,
    /// applies the returned player data, refreshes the coin and diamond labels, and unlocks the
    /// local slot.
    /// </summary>
    private void SubmitUnlockSlot(int slotToUnlock, PriceType type)
    {
        APILoadingDialog loading = new APILoadingDialog();
        loading.StartAPILoading(null);
        GuardianSlotUnlockRequest guardianSlotUnlockRequest = new GuardianSlotUnlockRequest();
        guardianSlotUnlockRequest.priceType = type;
        guardianSlotUnlockRequest.GuardianSlotUnlock = slotToUnlock;

        MonoSingleton<GuardianAPI>.Instance.SlotUnlock(guardianSlotUnlockRequest, (code, message, guardianSlotUnlockData) =>
            {
                loading.StopAPILoading(null);
                if (API_Code.CodeIsSuccess(code))
                {

                    Main.AnalyticManager.Send(AnalyticCategory.Guardians, AnalyticAction.Unlock_Guardian_Slot, guardianSlotUnlockData.guardianSlotUnlock.ToString());

                    Main.GameManager.player.UpdatePlayer(guardianSlotUnlockData);
                    MonoInstance<StatusBar>.Instance.SetCoinLabel((int)Main.GameManager.player.playerCoin);
                    MonoInstance<StatusBar>.Instance.SetDiamondLabel((int)Main.GameManager.player.playerDiamond);
                    // The server's slot number is 1-based; a returned value of 3 unlocks local
                    // slot index 2.
                    UnlockDeck(guardianSlotUnlockData.guardianSlotUnlock - 1);
                    if (ShowGuardian != null)
                    {
                        ShowGuardian();
                    }

                }
                else
                {

                    // The retry resubmits with the same slot and price type, so each retry is a
                    // new request.
                    AlertDialog.AnimateFinishedDelegate retryButtonAction =
                        () => { this.SubmitUnlockSlot(slotToUnlock, type); };

                    System.Action showAlertDialog = () =>
                        {
                            APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                        };

                    // The default handler for common API codes gets a confirm dialog that also
                    // retries. When it does not handle the code, a yes/no dialog offers either a
                    // retry or going back to showing the guardians.
                    bool result =
                        MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message,
                                                                                                       showAlertDialog);
                    if (!result)
                    {
                        APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, () =>
                            {

                                if (ShowGuardian != null)
                                {
                                    ShowGuardian();
                                }
                            });
                    }
                }
            });
    }

    /// <summary>
    /// Closes the unlock panel without buying and shows the guardians again.
    /// </summary>
    public void unlockDeskCancel()
    {
        _unlockPanel.visible = false;
        if (ShowGuardian != null)
        {
            ShowGuardian();
        }
    }

    /// <summary>
    /// Shows the not-enough-level alert. The first callback hides the guardians and opens the coin
    /// purchase panel; the second shows the guardians again.
    /// </summary>
    private void checkLevelToUpgradeDeck(string caption, List<AlertDialog.ButtonType> type)
    {
        AlertDialog.ShowDialog(Localization.Get("dialog_guardian_expand_no_lv_title"), caption, type, () =>
        {
            if (HideGuardian != null)
            {
                HideGuardian();
            }
            MonoInstance<StatusBar>.Instance.OpenPanel(StatusBar.PurchasePanelType.Coin);
        }, () =>
        {
            if (ShowGuardian != null)
            {
                ShowGuardian();
            }
        });
    }

    /// <summary>
    /// Responds only in the Guardians and World scenes. The slot argument is not used, because
    /// UnlockGuardiansSlot picks the next locked slot itself.
    /// </summary>
    private void OnClickUnlock(int slot)
    {
        if (Main.GameManager.onScene != GameManager.Scene.Guardians && Main.GameManager.onScene != GameManager.Scene.World)
        {
            return;
        }

        UnlockGuardiansSlot();
    }

    /// <summary>
    /// Before the tutorial is complete, every drop targets slot 0. The drop is ignored if the
    /// target slot is locked or if the guardian's refID is already in this deck. An occupied target
    /// is replaced in place. An empty target instead puts the guardian into the first empty slot of
    /// the list; for example, dropping B on slot 2 of [A, null, null] gives [A, B, null]. With no
    /// empty slot, nothing changes.
    /// </summary>
    public void AddPet(Guardians pet, int deskIndex, GameObject go,int collisionIndex)
    {
        if(!Main.GameManager.player.isTutorialComplete)
        {
            collisionIndex = 0;
        }
        GuardiansDeck petDesk = _petDesk[deskIndex];

        bool isSlotUnlock = Main.GameManager.player.guardians.guardianSlots[collisionIndex].isUnlock;

        if (!isSlotUnlock)
        {
            return;
        }

        bool ValdateAddedPet = CheckRepeate(pet, petDesk);
        if (ValdateAddedPet)
        {
            return;
        }
        UIGrid smallGrid = _deskGrid.GetChild(petDesk.deckIndex).GetComponent<UIGrid>();
        if (petDesk.guardiansList[collisionIndex] != null)
        {

            // The old guardian is reported as removed before the new one is reported as added.
            _goParent.Undesk((int) petDesk.guardiansList[collisionIndex].refID);
            petDesk.guardiansList[collisionIndex] = pet;
            _goParent.onAddedPet((int) petDesk.guardiansList[collisionIndex].refID);
            UIWidget put = smallGrid.GetChild(collisionIndex).GetComponent<UIWidget>();
            Desk check = put.GetComponent<Desk>();

            // Replace keeps the slot view's existing event hooks, so no addDelegateDesk call is
            // made here.
            check.Replace(petDesk.guardiansList[collisionIndex]);
            return;
        }
        for (int index = 0; index < petDesk.guardiansList.Count; index++)
        {
            if (petDesk.guardiansList[index] == null)
            {
                petDesk.guardiansList[index] = pet;
                UIWidget put = smallGrid.GetChild(index).GetComponent<UIWidget>();
                Desk check = put.GetComponent<Desk>();

                check.Add(pet);
                addDelegateDesk(check);
                break;
            }
        }
    }

    /// <summary>
    /// Returns true if any non-null guardian in the deck has the same refID, compared as an int.
    /// </summary>
    private bool CheckRepeate(Guardians pet, GuardiansDeck petDesk)
    {
        foreach (Guardians p in petDesk.guardiansList)
        {
            if (p != null)
            {
                if ((int)pet.refID == (int)p.refID)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Logs the refID of each guardian, with a separator line after each saved deck.
    /// </summary>
    private void ViewCheck()
    {
        foreach (GuardiansDeck petdesk in Main.GameManager.player.guardians.guardiansDeckList)
        {
            foreach (Guardians pet in petdesk.guardiansList)
            {
                if (pet != null)
                {
                    Debug.Log("pet has ID: " + pet.refID);
                }
            }
            Debug.Log("-----------PET DESKS------------");
        }
    }

    /// <summary>
    /// Returns a new list with the deck's non-null guardians in slot order, or null when the player
    /// has no deck list.
    /// </summary>
    public List<Guardians> GetCurrentDesk(int deskIndex)
    {
        if (_currentDeskIsOn)
        {
            GuardiansDeck petDesk = _petDesk[deskIndex];
            List<Guardians> listPet = new List<Guardians>();
            foreach (Guardians p in petDesk.guardiansList)
            {
                if (p != null)
                {
                    listPet.Add(p);
                }
            }
            return listPet;
        }
        else
        {
            return null;
        }
    }
    public int DeskIndex
    {
        set { _deskIndex = value; }
    }

    /// <summary>
    /// Acts on deck _deskIndex. It removes the first guardian with a matching refID, unhooks its
    /// slot view and reports it, then packs the guardians that remain to the front; for example,
    /// [A, B, C] minus A gives [B, C, null]. The packed list always has three entries, so a deck
    /// holding more than three guardians would overflow it.
    /// </summary>
    private void OnRemovedPet(int petID)
    {
        GuardiansDeck petDesk = _petDesk[_deskIndex];
        UIGrid smallGrid = _deskGrid.GetChild(petDesk.deckIndex).GetComponent<UIGrid>();
        bool remove = false;
        int index = 0;
        foreach (Guardians pet in petDesk.guardiansList)
        {
            if (pet != null)
            {
                if ((int)pet.refID == petID)
                {
                    remove = true;
                    index = petDesk.guardiansList.IndexOf(pet);
                    UIWidget put = smallGrid.GetChild(index).GetComponent<UIWidget>();
                    Desk check = put.GetComponent<Desk>();
                    removeDelegateDesk(check);
                    _goParent.Undesk((int)pet.refID);
                    break;
                }
            }
        }
        if (remove)
        {
            petDesk.guardiansList[index] = null;
           
        }

        List<Guardians> re_index = new List<Guardians>(new Guardians[3]);
        int count = 0;

        for (int index_out = 0; index_out < petDesk.guardiansList.Count; index_out++)
        {
            if (petDesk.guardiansList[index_out] != null)
            {
                Desk clear = smallGrid.GetChild(index_out).GetComponent<UIWidget>().GetComponent<Desk>();
                // Clears each slot view that still holds a guardian before ReviewDesk redraws them
                // at their packed positions.
                clear.Clear();
                re_index[count] = petDesk.guardiansList[index_out];
                count++;
            }
        }
        // Swaps in a new list object, which also replaces the list inside the player's deck data.
        petDesk.guardiansList = re_index;

        ReviewDesk();
    }

    /// <summary>
    /// Swaps the two data entries first. The swap stands only when the target slot held a guardian
    /// and its view's lockEvent is off, in which case both views are replaced. Otherwise both
    /// entries are put back, so moving onto an empty slot leaves [A, null, C] unchanged.
    /// </summary>
    private void OnSwapGuardian(Guardians guardian,int mineSlot ,int slotToSwap)
    {
        GuardiansDeck petDesk = _petDesk[_deskIndex];
        Guardians otherGuardian = petDesk.guardiansList[slotToSwap];

        petDesk.guardiansList[slotToSwap] = guardian;
        petDesk.guardiansList[mineSlot] = otherGuardian;

        UIGrid smallGrid = _deskGrid.GetChild(petDesk.deckIndex).GetComponent<UIGrid>();

        UIWidget otherWidget = smallGrid.GetChild(slotToSwap).GetComponent<UIWidget>();
        Desk otherDesk = otherWidget.GetComponent<Desk>();

        UIWidget mineWidget = smallGrid.GetChild(mineSlot).GetComponent<UIWidget>();
        Desk mineDesk = mineWidget.GetComponent<Desk>();

        if (otherGuardian != null)
        {
            if (!otherDesk.lockEvent)
            {
                otherDesk.Replace(guardian);
                mineDesk.Replace(otherGuardian);
            }
            else
            {
                petDesk.guardiansList[mineSlot] = guardian;
                petDesk.guardiansList[slotToSwap] = otherGuardian;
            }
        }
        else
        {
            petDesk.guardiansList[mineSlot] = guardian;
            petDesk.guardiansList[slotToSwap] = otherGuardian;
        }

    }

    /// <summary>
    /// Raises RefreshView first, then re-initializes every occupied slot view of deck _deskIndex.
    /// Hooks are removed before they are added, so a view that had one set of hooks still has
    /// exactly one.
    /// </summary>
    private void ReviewDesk()
    {
        if (RefreshView != null)
        {
            RefreshView();
        }
        GuardiansDeck petDesk = _petDesk[_deskIndex];
        UIGrid smallGrid = _deskGrid.GetChild(petDesk.deckIndex).GetComponent<UIGrid>();
        for (int count = 0; count < petDesk.guardiansList.Count; count++)
        {
            Guardians pet = petDesk.guardiansList[count];
            if (pet != null)
            {
                UIWidget get = smallGrid.GetChild(count).GetComponent<UIWidget>();
                Desk check = get.GetComponent<Desk>();
                check.init(pet);
                removeDelegateDesk(check);
                addDelegateDesk(check);
            }
        }
    }

    private void  addDelegateDesk(Desk desk)
    {
        desk.OnRemovePetFromDesk += OnRemovedPet;
		desk.OnClickGuardain += OnClickGuardain;
        desk.OnSwapGuardian += OnSwapGuardian;
    }

    private void removeDelegateDesk(Desk desk)
    {
        desk.OnRemovePetFromDesk -= OnRemovedPet;
        desk.OnClickGuardain -= OnClickGuardain;
        desk.OnSwapGuardian -= OnSwapGuardian;
    }  
}
