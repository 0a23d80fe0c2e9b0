/*
 * Drives a horizontally scrolling row of guardian decks built on an NGUI grid, and relays deck
 * events to the rest of the UI. Init creates a GuardianDeskManager, which fills the grid with deck
 * objects, and this controller re-raises the manager's refresh, hide, show and click events
 * through its own events. The current deck changes in two ways: arrow clicks step and wrap the
 * index, then center that deck with UICenterOnChild; and every frame, Update takes whichever deck
 * sits near world x = 0 as current. _currentDesk is pushed to the manager's DeskIndex and to the
 * player's selected deck. Init must run before the first Update, because Update calls into the
 * manager that Init creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuardianDeskController : MonoBehaviour
{
    public delegate void Action(int petID, int deskIndex);
    public delegate void ActionClickGuardian(Guardians guardian);
    public delegate void ActionRefresh();
    public delegate void ActionSwitchDeck(int nowDeck);
    public delegate void ActiveDesk(List<Guardians> guardianList);
    public event Action OnAddedPetToDesk;
    public event Action OnRemovePetFromDesk;
    public event ActionRefresh RefreshView;
    public event ActionSwitchDeck OnChangeDeck;
    public event ActiveDesk OnDeskActive;
    public event ActionRefresh OnClickUnlockDeck;
    public event ActionRefresh HideGuardian;
    public event ActionRefresh ShowGuardian;
	public event ActionClickGuardian OnClickGuardianInDeck;
    public UnlockWayCondition unlockWayPanel;
    public bool isTransition;
    public GameObject leftArrow;
    public GameObject rightArrow;


    public UIGrid deskGrid;
    public UILabel deskState;

    private List<GameObject> _girdContainer = new List<GameObject>();
    private int _maxDesks = 0;
    private int _currentDesk = 0;
    private int _currentIndexPet = 0;
    /// <summary>
    /// Deck chosen at Init or by the last arrow click; setLastDesk centers on this one and then
    /// copies it into _currentDesk.
    /// </summary>
    private int _firstCurrentDesk;
    private GuardianDeskManager _guardianDeskManager;


    public void Init()
    {
        Debug.Log("GuardianDeskController Init");
        _guardianDeskManager = new GuardianDeskManager();
        _guardianDeskManager.Init(deskGrid);
        _guardianDeskManager.RefreshView += refreshViewInfornation;
        _guardianDeskManager.HideGuardian += HandleHideGuardian;
        _guardianDeskManager.ShowGuardian += HandleShowGuardian;
		_guardianDeskManager.OnClickGuardianInDeck += HandleOnClickGuardianInDeck;
        Debug.Log("GuardianDeskController _guardianDeskManager : "+_guardianDeskManager);
        // Last valid deck index, not the deck count; for example, five grid children give 4 here
        // and a label of "1/5".
        _maxDesks = deskGrid.GetChildList().Count - 1;
        deskState.text = Localization.Get("guardian_party") + (_currentDesk + 1).ToString() + "/" + (_maxDesks + 1).ToString();
        UIEventListener.Get(this.leftArrow).onClick += this.onClickArrow;
        UIEventListener.Get(this.rightArrow).onClick += this.onClickArrow;
        // The bool cast uses Unity's object truth test, so an unassigned or destroyed panel skips
        // the unlock wiring.
        if ((bool)unlockWayPanel)
        {
            unlockWayPanel.visible = false;
            _guardianDeskManager.unlockPanel = unlockWayPanel;
            unlockWayPanel.OnClickUnlock += _guardianDeskManager.OnClickButtonUnlock;
            unlockWayPanel.OnCancel += _guardianDeskManager.unlockDeskCancel;
        }
     
        
        // Starts on the deck the player last selected, or on deck 0 when none is stored.
        if (Main.GameManager.player.guardians.selectedGuardianDeck != null)
        {
            _firstCurrentDesk = Main.GameManager.player.guardians.selectedGuardianDeck.deckIndex;
        }
        else
        {
            _firstCurrentDesk = 0;
        }
        // Waits 0.1 seconds through delaySelectedDesk, then centers on _firstCurrentDesk.
        StartCoroutine("delaySelectedDesk");
    }


	private void HandleOnClickGuardianInDeck(Guardians guardian)
	{
		if (OnClickGuardianInDeck != null)
		{
			OnClickGuardianInDeck(guardian);
		}
	}

    private void HandleShowGuardian()
    {
        if (ShowGuardian != null)
        {
            ShowGuardian();
        }
    }

    private void HandleHideGuardian()
    {
        if (HideGuardian != null)
        {
            HideGuardian();
        }
    } 

    /// <summary>
    /// Re-centers on _firstCurrentDesk, which is the deck picked at Init or by the last arrow
    /// click, after the same 0.1 second delay.
    /// </summary>
    public void GoTolatestDesk()
    {
        StartCoroutine("delaySelectedDesk");
    }

    private IEnumerator delaySelectedDesk()
    {
        yield return new WaitForSeconds(0.1f);
        setLastDesk();
    }

    /// <summary>
    /// Hands the guardian to the manager for the deck currently shown; the manager may call back
    /// into Undesk and onAddedPet on this object.
    /// </summary>
    public void AddPetToDesk(Guardians guardian, int collsionIndex)
    {
        Debug.Log("AddPetToDesk guardian name :: "+guardian.name+" :: collsionIndex :: "+collsionIndex);
        _guardianDeskManager.AddPet(guardian, _currentDesk, this.gameObject, collsionIndex);
    }

    private void refreshViewInfornation()
    {
        if (RefreshView != null)
        {
            RefreshView();
        }
    }

    /// <summary>
    /// Called by the manager after a guardian takes a slot; reports it together with the deck
    /// currently shown.
    /// </summary>
    public void onAddedPet(int gdRefID)
    {
        if (OnAddedPetToDesk != null)
        {
            OnAddedPetToDesk(gdRefID, _currentDesk);
        }
    }

    /// <summary>
    /// Called by the manager when a guardian leaves a slot of the deck currently shown.
    /// </summary>
    public void Undesk(int guardianID)
    {
        if (OnRemovePetFromDesk != null)
        {
            OnRemovePetFromDesk(guardianID, _currentDesk);
        }
    }

    /// <summary>
    /// Steps the deck index and wraps at both ends; with five decks, left from 0 goes to 4 and
    /// right from 4 goes to 0. The new index is saved as the player's selection. isTransition is
    /// set so that Update stops firing OnDeskActive until the centering tween ends.
    /// </summary>
    private void onClickArrow(GameObject unit)
    {
        if (unit == this.leftArrow)
        {
            _currentDesk -= 1;
            if (_currentDesk < 0)
            {
                _currentDesk = _maxDesks;
            }
        }
        if (unit == this.rightArrow)
        {
            _currentDesk += 1;
            if (_currentDesk > _maxDesks)
            {
                _currentDesk = 0;
            }
        }
        deskState.text = Localization.Get("guardian_party") + (_currentDesk + 1).ToString() + "/" + (_maxDesks + 1).ToString();
        _firstCurrentDesk = _currentDesk;
        Main.GameManager.player.guardians.SetPlayerSelectedGuardianDeckByIndex(_firstCurrentDesk);
        
        isTransition = true;
        setLastDesk();
    }

    /// <summary>
    /// Looks for a UICenterOnChild on an ancestor of the target deck, tweens that deck to the
    /// center if the component is enabled, and hooks onFinishTween to clear isTransition. If no
    /// such component is found, _currentDesk keeps its old value. Either way it then reports the
    /// current deck's guardians and index.
    /// </summary>
    private void setLastDesk()
    {
        UICenterOnChild centerDesk = NGUITools.FindInParents<UICenterOnChild>(deskGrid.GetChild(_firstCurrentDesk));
        if (centerDesk != null)
        {
            if (centerDesk.enabled)
            {
                centerDesk.CenterOn(deskGrid.GetChild(_firstCurrentDesk).transform);
            }
            centerDesk.onFinished += onFinishTween;
            _currentDesk = _firstCurrentDesk;
        }
        if (OnDeskActive != null)
        {
            OnDeskActive(GetCurrentDesk());
        }
        if (OnChangeDeck != null)
        {
            OnChangeDeck(GetCurrentDeskIndex());
        }
    }

    private void onFinishTween()
    {
        isTransition = false;
    }

    /// <summary>
    /// Besides returning the non-null guardians of the current deck, it writes the current index as
    /// the player's selected deck on every call; Update calls it every frame. It returns null when
    /// the manager has no deck list.
    /// </summary>
    public List<Guardians> GetCurrentDesk()
    {
        Main.GameManager.player.guardians.SetPlayerSelectedGuardianDeckByIndex(_currentDesk);
        return _guardianDeskManager.GetCurrentDesk(_currentDesk);
    }

    public Transform GetCurrentDeskGameObject()
    {
        return deskGrid.GetChild(_currentDesk);
    }

    public int GetCurrentDeskIndex()
    {
        return _currentDesk;
    }

    /// <summary>
    /// Returns early while there are no decks. Once no transition is running, it fires OnDeskActive
    /// every frame. The deck whose world x lies strictly between -0.5 and 0.5 becomes current: its
    /// label and index are updated, and only its slot colliders are enabled. If no deck is in that
    /// band, every slot collider is disabled and _currentDesk keeps its last value.
    /// </summary>
    void Update()
    {
        if (GetCurrentDesk() == null)
        {
            return;
        }

        if (!isTransition && OnDeskActive != null)
        {
            OnDeskActive(GetCurrentDesk());
        }

        if (deskGrid == null)return;
        for (int index = 0; index < deskGrid.GetChildList().Count; index++)
        {
            if (deskGrid.GetChild(index).transform.position.x < 0.5f)
            {
                if (deskGrid.GetChild(index).transform.position.x > -0.5f)
                {
                    deskState.text = Localization.Get("guardian_party") + (index + 1).ToString() + "/" + (_maxDesks + 1).ToString();
                    _currentDesk = index;
                    _guardianDeskManager.DeskIndex = _currentDesk;
                    for (int childCount = 0; childCount < deskGrid.GetChild(index).childCount; childCount++)
                    {
                        Transform desk = deskGrid.GetChild(index).GetChild(childCount);
                        BoxCollider tempBox = desk.gameObject.GetComponent<BoxCollider>();
                        tempBox.enabled = true;
                    }
                    // Skips the disabling loop below, so the centered deck keeps its colliders
                    // enabled.
                    continue;
                }
            }
            for (int childCount=0; childCount < deskGrid.GetChild(index).childCount;childCount++)
            { 
                Transform desk = deskGrid.GetChild(index).GetChild(childCount);
                BoxCollider tempBox = desk.gameObject.GetComponent<BoxCollider>();
                tempBox.enabled = false;
            }
        }
    }


}
