/*
 * Runs the guardian management screen, keeping the information panel and the stat-comparison panel
 * in step with the selected guardian and the active deck. Start initialises the information panel,
 * thumbnail grid and deck desk, then wires their events to the handlers below. GetGuardiansData
 * picks the first guardian as current, which SelectGuardianToShow and DragGuadianToCalculate then
 * read. While the tutorial is unfinished, its steps arrive through OnSequenceDone, and a coroutine
 * shows a hint pointer after idle time. Leaving the screen goes through BackToHome, whose server
 * submit either changes scene or offers a retry.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TutorialEventLists;
public class GuardianSceneController : SceneInstance<GuardianSceneController>, ITutorialController {
	#region Property
	public GuardianInformationController guardiansInformation;
	public GuardianThumbController guardianThumbGridPanel;
	public GuardianDeskController guardianDeskController;
	public GuardianHolding guardianHold;
	public GameObject particlePref;


    /// <summary>
    /// Loop flag for DetectInput; StopDectectInput clears it to end the idle-pointer loop.
    /// </summary>
    bool isDetectedInput;


	#endregion
	#region Private Attribute
	bool	_servIsOn 		= false;
	/// <summary>
	/// Guardian shown in the information panel and compared in DragGuadianToCalculate;
	/// GetGuardiansData sets it first, then thumbnail or deck clicks replace it.
	/// </summary>
	Guardians	_currentGuardian;
	GameObject _sortBtn;
	GameObject _counter;
	/// <summary>
	/// Sort mode: 0 default, 1 element, 2 star. OnClickSort advances it before sorting, so the
	/// first click sorts by element.
	/// </summary>
	int _toggleIndex = 0;
    /// <summary>
    /// Clicked sort object that AfterTween pulses.
    /// </summary>
    GameObject _currentUnit;
    /// <summary>
    /// Count of finished scale tweens in the current pulse; AfterTween stops the chain at four.
    /// </summary>
    int pingPongCount = 0;
    /// <summary>
    /// Index into the player's guardiansDeckList that DragGuadianToCalculate reads; OnSwapDeck
    /// updates it.
    /// </summary>
    int _currentDeck = 0;
	#endregion
	/// <summary>
	/// Records the tutorial step, then acts on the key: point at the first thumbnail, click it,
	/// start the idle hint for dragging it to the desk, point at the back button, or leave the
	/// screen. It returns false for Guardian_4, Guardian_7 and GuardianSubmit_Save and true for any
	/// other key. Guardian_4 moves on only when HandleOnDropPetToDesk calls NextSequence.
	/// </summary>
	public bool OnSequenceDone (string key, int currentSequence, SequenceType currentSequenceType) {
		Main.TutorialManager.sequenceStep.sequenceIndex = currentSequence;
		Main.TutorialManager.sequenceStep.type = currentSequenceType ;
		switch(key)
		{	
			case "Guardian_0":
            Main.TutorialManager.SetPositionOfPointer(guardianThumbGridPanel.GetGuardianAnyThumb(0).transform.position,false, PointerAction.Hold, true);
				break;
			case "Guardian_1":
			guardianThumbGridPanel.TutorialClickThumb(guardianThumbGridPanel.GetGuardianAnyThumb(0));
				break;
            case "Guardian_4":
          var fromPoint  = guardianThumbGridPanel.GetGuardianAnyThumb(0).transform.position;
            var endPoint = guardianDeskController.GetCurrentDeskGameObject().GetChild(0).position;
            InitPointer(fromPoint, endPoint, 2.5f);
            StartDetectedInput();
            return false;
	

			case "Guardian_6":
			Main.TutorialManager.SetPositionOfPointer(MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(MonoInstance<StatusBar>.Instance.backButton.gameObject, CameraUtil.Pivot.Left), false, PointerAction.Hold, true);
				break;
			case "Guardian_7":
			Main.TutorialManager.ClearNpcAndPointer();
			BackToHome(null);
			return false;
                case "GuardianSubmit_Save":
                return false;
        }
		return true;
	}

    void StartDetectedInput () {
        StartCoroutine(DetectInput());
    }

    /// <summary>
    /// Ends the idle loop, stops every coroutine started on this behaviour (not only DetectInput)
    /// and destroys the hint pointer.
    /// </summary>
    public void StopDectectInput () {
        isDetectedInput = false;
        StopAllCoroutines();
        DestroyPointer();
    }

    /// <summary>
    /// Shows the hint pointer once 2 seconds pass with no key or mouse button held. Any held input
    /// hides it and restarts the countdown. Example: idle from 0 s shows it at 2 s; input held
    /// until 3 s hides it, and it returns at 5 s if nothing is held after that.
    /// </summary>
    IEnumerator DetectInput () {
        bool isShow = false;
        var counting = 2f;
        isDetectedInput = true;
        while(isDetectedInput)
        {
            counting -= Time.deltaTime;
            // isShow keeps ShowPointer from being called again on every frame after the countdown
            // runs out.
            if (counting <= 0 && !isShow)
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
    /// Sets up the pointer controller's double-tap hint at startPos; ShowPointer and HidePointer
    /// then toggle that hint.
    /// </summary>
    void InitPointer (Vector3 startPos,Vector3 endPos,float duration,int round = 0,float startDelay = 0) {
        MonoInstance<TweenPointerController>.Instance.InitDoubleTap(startPos);
    }

    void ShowPointer () {
        MonoInstance<TweenPointerController>.Instance.Show();
    }

    void HidePointer () {
        MonoInstance<TweenPointerController>.Instance.Hide();
    }

    void DestroyPointer () {
        MonoInstance<TweenPointerController>.Instance.Destroy();
    }

	#region MonoBehaviour
	/// <summary>
	/// The Android back key takes the same exit path as the status-bar back button.
	/// </summary>
	public void OnAndroidBackButton()
	{
		BackToHome (null);        
	}

	protected override void Awake() {
		base.Awake();

		// The scene is set first because the sprite-sheet init reads its name.
		Main.GameManager.onScene = GameManager.Scene.Guardians;
		MonoInstance<SpriteSheetUtil>.Instance.Init(Main.GameManager.onScene.ToString());
		MonoInstance<StatusBar>.Instance.Init ();
        MonoInstance<HelpButton>.Instance.Init();
	}

	protected override void Start () {
		base.Start();

		guardiansInformation.Init ();
		guardianThumbGridPanel.Init ();
		guardianDeskController.Init ();

		// Looked up after guardiansInformation.Init; OnClickSort and OnViewThumbIsOn read these
		// objects.
		_sortBtn = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(guardiansInformation.gameObject, "SortBtn");
		_counter =  MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(guardiansInformation.gameObject, "CounterThumb");

		guardianDeskController.HideGuardian += HandleHideGuardian;
		guardianDeskController.ShowGuardian += HandleShowGuardian;
		guardianDeskController.OnClickGuardianInDeck += OnSelectedThumb;
		guardianDeskController.OnClickUnlockDeck += OnClickUnlockDeck;

		GetGuardiansData ();

		UIEventListener.Get(_sortBtn).onClick += OnClickSort;
		MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("scene_guardian"));
		// During the tutorial the status-bar back button gets no exit handler, and step Guardian_7
		// leaves the screen instead; keyEscape below is set in either case.
		if (Main.GameManager.player.isTutorialComplete)
		{
			MonoInstance<StatusBar>.Instance.AddOnClickToBackButton(BackToHome);
		}
		// keyEscape is swapped while the purchase or help panel is open, so escape fires that
		// panel's own close click. Closing the panel restores OnAndroidBackButton.
		keyEscape = OnAndroidBackButton;
		MonoInstance<StatusBar>.Instance.AddOnClickToPurchaseBackButton((button) => {
			keyEscape = OnAndroidBackButton;
			guardiansInformation.ShowGuarDian();
		});
		MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((button) => {
			keyEscape = () => {
				UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
			};
			guardiansInformation.HideGuardian();
		});

        MonoInstance<HelpButton>.Instance.AddOnClickToOpenHelpPanel((button) => {
            keyEscape = () =>
            {
                UIEventListener.Get(MonoInstance<HelpButton>.Instance.dim).onClick(MonoInstance<HelpButton>.Instance.dim);
            };
            guardiansInformation.HideGuardian();
        });

        MonoInstance<HelpButton>.Instance.AddOnClickToClosePanel((button) => {
            keyEscape = OnAndroidBackButton;
            guardiansInformation.ShowGuarDian();
        });


        // Tutorial steps run only when tutorial data is loaded and the player has not finished it.
        if (Main.TutorialManager.tutorials.IsNotNull() && !Main.GameManager.player.isTutorialComplete)
		{
			Main.TutorialManager.StartSequence(OnSequenceDone);
			Debug.Log("Tutorial GuardianSceneController !!!! ");
		}
	}

	protected override void Update () {
		base.Update ();
	}
	#endregion



	#region Callbacks
	void OnClickUnlockDeck () {
	}

	void HandleShowGuardian () {
		guardiansInformation.ShowGuarDian();
	}

	void HandleHideGuardian () {
		guardiansInformation.HideGuardian();
	}

	/// <summary>
	/// Frees the thumbnail, clears the comparison panel and redraws the info for the current
	/// guardian.
	/// </summary>
	void HandleOnRemovePetFromDesk (int petID,int deskIndex) {
		guardianThumbGridPanel.SetThumbToLeave(petID, deskIndex);

		ClearCalulator();
		SelectGuardianToShow ();
	}

	/// <summary>
	/// Marks the thumbnail as placed in that desk slot and clears the desk controller's
	/// isTransition flag.
	/// </summary>
	public void HandleOnAddedPetToDesk (int gdRefID,int deskIndex) {
		guardianThumbGridPanel.SetThumbToFight(gdRefID, deskIndex);
		guardianDeskController.isTransition = false;
	}

	/// <summary>
	/// Guardians at level 0 are not placed. A successful drop during the tutorial advances the
	/// sequence and removes the idle hint started at Guardian_4.
	/// </summary>
	public void HandleOnDropPetToDesk(Guardians gd, int collsionIndex) {
        if (gd.level > 0)
        {
            guardianDeskController.AddPetToDesk(gd, collsionIndex);
            SelectGuardianToShow();
            ClearCalulator();
            if (Main.TutorialManager.IsValidTutorialState())
            {
                Main.TutorialManager.NextSequence();
                StopDectectInput();
            }
        }

	}

	void OnSelectedThumb (Guardians pet)
	{
		_currentGuardian = pet;
		SelectGuardianToShow ();
	}


    /// <summary>
    /// Chains scale tweens to pulse the sort button. OnClickSort resets the count to 0 and starts a
    /// grow to 1.1; each finish increments the count, odd counts shrink to 1 and even counts grow
    /// to 1.1. Counts 1, 2 and 3 give shrink, grow, shrink, and at 4 the chain stops, so the button
    /// pulses twice and ends at normal size.
    /// </summary>
    void AfterTween()
    {
        pingPongCount++;
        if (pingPongCount < 4)
        {
            if (pingPongCount % 2 == 0)
            {
                var tweener = TweenScale.Begin(_currentUnit, 0.15f, new Vector3(1.1f, 1.1f, 1.1f));
                // oneShot drops the handler after it fires, so handlers do not pile up on the
                // tweener component that TweenScale.Begin reuses.
                tweener.AddOnFinished(new EventDelegate(AfterTween) { oneShot = true });
            }
            else
            {
                var tweener = TweenScale.Begin(_currentUnit, 0.15f, new Vector3(1f, 1f, 1f));
                tweener.AddOnFinished(new EventDelegate(AfterTween) { oneShot = true });
            }
        }
        else
        {
        }
    }

	void OnClickSort (GameObject unit)
	{
		// Clicks are ignored while thumbnails are still rendering, so the mode and label do not
		// change mid-render.
		if(guardianThumbGridPanel.IsRenderingThumb()) {
			return;
		}

        _currentUnit = unit;
       

		// Cycles 0, 1, 2, 0 and so on.
		_toggleIndex++;

		if(_toggleIndex > 2)
		{
			_toggleIndex = 0;
		}

		UILabel sortLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_sortBtn, "SortLabel").GetComponent<UILabel>();
		
		Debug.Log("_toggleIndex: " + _toggleIndex);
		
		switch (_toggleIndex) {
		case 0:
			guardianThumbGridPanel.SortThumb("normal");
			
			sortLabel.text = Localization.Get("sort_defualt");
			break;

		case 1:
			guardianThumbGridPanel.SortThumb("element");
			
			sortLabel.text = Localization.Get("sort_element");
			break;
			
		case 2:
			guardianThumbGridPanel.SortThumb("star");
			
			sortLabel.text = Localization.Get("sort_star");
			break;
		}

        pingPongCount = 0;
        var tweener = TweenScale.Begin(_currentUnit, 0.15f, new Vector3(1.1f,1.1f,1.1f));
        tweener.AddOnFinished(new EventDelegate(AfterTween) { oneShot = true });

        
		
	
	}

	IEnumerator RenderThumb () {
		yield return new WaitForEndOfFrame();
	}
	
	void OnViewThumbIsOn () {

		// Shows thumbnails on against total guardians, for example "5/20".
		UILabel thumbCount = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_counter, "CounterLabel").GetComponent<UILabel>();
		
		thumbCount.text = guardianThumbGridPanel.thumbsOnCount + "/"	+ Main.GameManager.player.guardians.guardiansList.Count;
	}

	#endregion

	#region PublicAPI
	#endregion

	#region Private
    /// <summary>
    /// Fills the information panel for _currentGuardian, which must be set. Stats come from the
    /// entry for its current level; if that entry's level is below 1, the next level's entry is
    /// shown instead, and if none is found the stat labels are cleared. Soul progress, name and pet
    /// are updated in every case.
    /// </summary>
    void SelectGuardianToShow()
    {
        var gdLevel = _currentGuardian.GetGuardianLevelFromLevel(_currentGuardian.level);

        guardiansInformation.SetGuardian(_currentGuardian);

        if(gdLevel.level < 1)
        {
            gdLevel = _currentGuardian.GetNextGuardianLevel();
        }
        if(gdLevel.IsNotNull())
        {
            guardiansInformation.Hp((int)gdLevel.hp, Main.GameManager.playerStatusCalculation.GetMaxHP());
            guardiansInformation.Atk((int)gdLevel.atk, Main.GameManager.playerStatusCalculation.GetAttack());
            guardiansInformation.Mg((int)gdLevel.mg, Main.GameManager.playerStatusCalculation.GetMgRate());
            guardiansInformation.Heal((int)gdLevel.healRate, Main.GameManager.playerStatusCalculation.GetHpRate());
            guardiansInformation.Guar((int)gdLevel.guardianRate, Main.GameManager.playerStatusCalculation.GetGuardianRate());
            guardiansInformation.Cri((int)gdLevel.cri, Main.GameManager.playerStatusCalculation.GetCritical());
            guardiansInformation.Coin((int)gdLevel.coin, Main.GameManager.playerStatusCalculation.GetCoinRate());
            guardiansInformation.Skill((string)gdLevel.guardianSkillData.skillName, gdLevel.guardianSkillData, Mathf.RoundToInt((float)(int)gdLevel.guardianSkillData.mgUse), (int)gdLevel.attackDamage);

            guardiansInformation.Element(_currentGuardian.element, Main.ElementManager.modelContainer.GetPetElementValue(_currentGuardian), Main.ElementManager.modelContainer.GetPlayerWithPetElementValue(Main.GameManager.player, _currentGuardian));
        }
        else
        {
            guardiansInformation.ClearLabel();
        }
        guardiansInformation.SoulBoxProgress ((int)_currentGuardian.soul, (int)_currentGuardian.star);


        guardiansInformation.GuardianLevelName(_currentGuardian.name, _currentGuardian.level);
        guardiansInformation.PetInGuardian (_currentGuardian);
    }


	/// <summary>
	/// Fills the comparison panel with the current guardian's stats against those of the guardian
	/// in slot old of the active deck. It reads the current guardian's guardianLevel field, not the
	/// level lookup that SelectGuardianToShow uses. When there is no selected deck or the slot
	/// holds no guardian, 0 is passed as each compared value.
	/// </summary>
	public void DragGuadianToCalculate (int old) {
		
		var  pGuar  = Main.GameManager.player.guardians;
		var  cGuar  = _currentGuardian;
		var  cGLvl  = cGuar.guardianLevel;
		var  oGuar  = pGuar.guardiansDeckList[_currentDeck].guardiansList[old];
		GuardianLevel oGLvl = null;

		if(Extensions.IsNotNull(oGuar))
		{
			oGLvl = oGuar.guardianLevel;
		}

		var _pCal	= Main.GameManager.playerStatusCalculation;

		if(Extensions.IsNotNull(pGuar.selectedGuardianDeck) && pGuar.guardiansDeckList.Count > _currentDeck && Extensions.IsNotNull(pGuar.guardiansDeckList[_currentDeck]) && Extensions.IsNotNull(oGuar))
		{
			guardianHold.Hp ( (int)cGLvl.hp				, _pCal.GetMaxHP(), (int)oGLvl.hp);
			guardianHold.Atk( (int)cGLvl.atk			, _pCal.GetAttack(), (int)oGLvl.atk);
			guardianHold.Mg ( (int)cGLvl.mg				, _pCal.GetMgRate(), (int)oGLvl.mg);
			guardianHold.Heal((int)cGLvl.healRate		, _pCal.GetHpRate(), (int)oGLvl.healRate);
			guardianHold.Guar((int)cGLvl.guardianRate	, _pCal.GetGuardianRate(), (int)oGLvl.guardianRate);
			guardianHold.Cri( (int)cGLvl.cri			, _pCal.GetCritical(), (int)oGLvl.cri);
			guardianHold.Coin((int)cGLvl.coin			, _pCal.GetCoinRate(), (int)oGLvl.coin);
            guardianHold.Element(cGuar.element, Main.ElementManager.modelContainer.GetPetElementValue(cGuar), Main.ElementManager.modelContainer.GetPlayerWithPetElementValue(Main.GameManager.player, cGuar), Main.ElementManager.modelContainer.GetPlayerWithPetElementValue(Main.GameManager.player, oGuar));
		}
		else
		{
			guardianHold.Hp ( (int)cGLvl.hp				, _pCal.GetMaxHP(), 0);
			guardianHold.Atk( (int)cGLvl.atk			, _pCal.GetAttack(), 0);
			guardianHold.Mg ( (int)cGLvl.mg				, _pCal.GetMgRate(), 0);
			guardianHold.Heal((int)cGLvl.healRate		, _pCal.GetHpRate(), 0);
			guardianHold.Guar((int)cGLvl.guardianRate	, _pCal.GetGuardianRate(), 0);
			guardianHold.Cri( (int)cGLvl.cri			, _pCal.GetCritical(), 0);
			guardianHold.Coin((int)cGLvl.coin			, _pCal.GetCoinRate(), 0);
            guardianHold.Element(cGuar.element, Main.ElementManager.modelContainer.GetPetElementValue(cGuar), Main.ElementManager.modelContainer.GetPlayerWithPetElementValue(Main.GameManager.player, cGuar),0);
		}
	}

	public void ClearCalulator () {
		guardianHold.ClearAllLabel();
	}

	/// <summary>
	/// Sorts the player's guardian list in place, so the default order also holds in player data,
	/// and makes the first guardian current; the list must not be empty. Grid and desk events are
	/// subscribed only after the first info fill.
	/// </summary>
	void GetGuardiansData () {

		var guardians = Main.GameManager.player.guardians.guardiansList;
		guardians.Sort(new SortGuardianByDefaultHelper());
		_currentGuardian = guardians[0];
		guardianThumbGridPanel.AddThumbnail(guardians);

		SelectGuardianToShow ();




		guardianThumbGridPanel.OnClickThumb 			+= OnSelectedThumb;
		guardianThumbGridPanel.OnDrawThumbComplete 		+= OnDrawThumbComplete;
		guardianThumbGridPanel.OnDropPetToDesk 			+= HandleOnDropPetToDesk;
		guardianDeskController.OnAddedPetToDesk 		+= HandleOnAddedPetToDesk;
		guardianDeskController.OnRemovePetFromDesk 		+= HandleOnRemovePetFromDesk;
		guardianDeskController.OnDeskActive 			+= HandleOnDeskActive;
		guardianDeskController.RefreshView				+= OnRefreshView;
        guardianDeskController.OnChangeDeck += OnSwapDeck;
	}

	void OnDrawThumbComplete () {
		OnViewThumbIsOn();
	}

    /// <summary>
    /// A deck change changes which slots DragGuadianToCalculate compares against.
    /// </summary>
    void OnSwapDeck(int nowDeck)
    {
        _currentDeck = nowDeck;
        SelectGuardianToShow();
        ClearCalulator();
    }

	void OnRefreshView () {
		SelectGuardianToShow ();
		ClearCalulator ();
	}

	private void HandleOnDeskActive (List<Guardians> Pets) {
        guardianThumbGridPanel.OnDeskActive(Pets);
    }

    /// <summary>
    /// Stores the desk's current index as the player's selected deck before the fade; the request
    /// then reads selectedGuardianDeck.deckIndex. After the fade it submits all decks. On success
    /// it goes to World if the ready-for-play panel was open, else to Status if the screen was
    /// opened from status, else to Home. On failure the default handler gets the code first; if it
    /// does not consume it, a yes/no dialog appears. The retry action in either dialog calls
    /// BackToHome again, which repeats the save and submit.
    /// </summary>
    void BackToHome (GameObject button) {

		Main.GameManager.player.guardians.SetPlayerSelectedGuardianDeckByIndex(guardianDeskController.GetCurrentDeskIndex());
		
		guardiansInformation.HideGuardian();
		
		ShowSceneFader(true, ()=>{

		GuardianSubmitRequest request = new GuardianSubmitRequest();
            request.guardiansDeckList = Main.GameManager.player.guardians.guardiansDeckList;
            request.selectedGuardianDeckIndex = Main.GameManager.player.guardians.selectedGuardianDeck.deckIndex;
		
		MonoSingleton<GuardianAPI>.Instance.Submit(request, (code, message) =>{
			
			if(API_Code.CodeIsSuccess(code)){

				GameManager.Scene targetScene = GameManager.Scene.Home;
				
				if(Main.GameManager.isOpenReadyForPlayPanel)
				{
					targetScene = GameManager.Scene.World;
				}
				else if(Main.GameManager.isOpenFromStatus)
				{
					targetScene = GameManager.Scene.Status;
				}

				Main.GameManager.ChangeScene(targetScene);
			}
			else{

				var retryButtonAction = new AlertDialog.AnimateFinishedDelegate(() =>
				{
                   BackToHome(base.gameObject);
				});
				
				var finishedActionStack = new System.Action(() =>
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
				});
				
				var isConsumedAction = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, finishedActionStack);
				if (!isConsumedAction)
                {
                    APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
                }

			}
		});
		});

	}
	#endregion
}
