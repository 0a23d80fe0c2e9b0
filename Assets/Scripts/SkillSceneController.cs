/*
 * Runs the skill tree screen. It binds every SkillButton under the skill container to a skill,
 * links each button to the buttons that depend on it, and fills the description panel and the
 * equipped-skill desk. Pressing a skill that passes IsSkillReadyToDrag spawns a ring ball under
 * the drag panel after a one-frame delay. Leaving the scene submits the selected skill and changes
 * scene only after success, offering a retry on failure. A separate tutorial path, driven by
 * OnSequenceDonePartial keys, places pointers, presses buttons and submits the skill to move the
 * tutorial on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillSceneController : SceneInstance<SkillSceneController>, ITutorialController
{

	/// <summary>
	/// SetSkillToButton adds every SkillButton's SetSelected to selectedDelegate, so invoking it
	/// with a name reaches all buttons at once.
	/// </summary>
	public delegate void SetSelectedDelegate(string name);

	public SetSelectedDelegate selectedDelegate;

	[HideInInspector]
	public GameObject ringBall;

	public GameObject particlePref;
	public GameObject particleLocate;
	public GameObject skillContrainer;

	public EffectGet effectGet;
	public GameObject discriptionPanel;
	public GameObject skillDeskObj;
	public GameObject dragPanel;
	public GameObject gemRequire;

	public UIScrollView skillTreeScrollview;
	public UIScrollView skillDiscriptionScrollview;
	public UIScrollBar scrollBar;
	public SkillUpButton buttonObj;

	public UIButton upgradeButton;
	public UILabel upgradePrice;

	public Skill selectedSkill;

	/// <summary>
	/// Makes AnimateScrollView wait 0.2 seconds only for the first description shown in this scene.
	/// </summary>
	bool isFirstTime = true;

	bool isDetectedInput;

	public bool OnSequenceDone(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
	{
		return OnSequenceDonePartial(key, currentSequence, currentSequenceType);
	}

	protected override void Awake()
	{
		base.Awake();

        MonoInstance<SpriteSheetUtil>.Instance.Init(Main.GameManager.onScene.ToString());
		MonoInstance<StatusBar>.Instance.Init();

		scrollBar.value = 0.4f;
	}

	protected override void Start()
	{
		base.Start();

		ringBall = Resources.Load("Prefabs/SkillBallPrefab") as GameObject;

		MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("scene_skill"));
		MonoInstance<StatusBar>.Instance.AddOnClickToBackButton(BackButton);
		// The Android back key leaves the same way as the status bar back button. Opening the
		// purchase panel rebinds it to press the purchase panel's back button, and that back
		// button restores this binding.
		keyEscape = SkillOnAndroidBackButton;

		MonoInstance<StatusBar>.Instance.AddOnClickToPurchaseBackButton((GameObject button) => {
			keyEscape = SkillOnAndroidBackButton;
		});
		MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((GameObject button) => {
			keyEscape = () => {
				UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
			};
		});

        // In a valid tutorial state the selected skill is cleared, the sequence starts with
        // OnSequenceDone as its callback, and the skill tree cannot be scrolled.
        if (Main.TutorialManager.IsValidTutorialState())
        {
            Main.GameManager.player.playerSkillModel.SetPlayerSelectedSkill(null);
            Main.TutorialManager.StartSequence(OnSequenceDone);
            skillTreeScrollview.enabled = false;
        }

		SetSkillToButton();
		SetSkillDesk (false);
		skillDiscriptionScrollview.ResetPosition ();
	}

	protected override void Update()
	{
		base.Update();
	}

	public void SkillOnAndroidBackButton()
	{
		BackButton(null);
	}

	/// <summary>
	/// Each child of the skill container must carry a SkillButton. Its skillNumber is looked up in
	/// the catalog, and the player's copy replaces that entry when the player owns it, so a learned
	/// skill carries its current level. Every button joins selectedDelegate, and the button whose
	/// skill ID matches the player's selected skill is selected.
	/// </summary>
	private void SetSkillToButton()
	{
		for( int i = 0; i < skillContrainer.transform.childCount;i++ )
		{
			SkillButton skill = skillContrainer.transform.GetChild(i).gameObject.GetComponent<SkillButton>();
			skill.statusButton = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(skill.gameObject,"Status");
			Skill temp = Main.SkillManager.modelContainer.GetSkillFromID(skill.skillNumber);
            if(Main.GameManager.player.playerSkillModel.RefIDplayerSkillDict.ContainsKey(skill.skillNumber))
            {
                temp = Main.GameManager.player.playerSkillModel.GetSkillFromRefID(skill.skillNumber);
            }
            skill.selfSkill = temp;
			skill.SetSelfEnable(null); 
			selectedDelegate += skill.SetSelected;
			if(Main.GameManager.player.playerSkillModel.playerSelectedSkill.IsNotNull() && skill.selfSkill.skillID == Main.GameManager.player.playerSkillModel.playerSelectedSkill.skillID)
			{
				skill.SelectedSkill();
			}
			skill.SetUpGesture();
		}

		SetSkillCondition();
	}

	/// <summary>
	/// For each button, every condition naming another skill registers this button with the button
	/// whose skillNumber equals the condition's skill ID. Conditions on the skill itself are
	/// skipped, and the inner search stops at the first match. SetConditionSKill runs once per
	/// button after all its conditions are walked.
	/// </summary>
	private void SetSkillCondition()
	{
		for( int i = 0; i < skillContrainer.transform.childCount;i++ )
		{
			SkillButton skill = skillContrainer.transform.GetChild(i).gameObject.GetComponent<SkillButton>();
			for(int j = 0 ;j < skill.selfSkill.skillCondition.Length; j++)
			{
				SkillCondition condition = skill.selfSkill.skillCondition[j];
				if(condition.conditionSkillID != skill.selfSkill.skillID)
				{
					for( int k = 0; k < skillContrainer.transform.childCount;k++ )
					{
						SkillButton skillToSearch = skillContrainer.transform.GetChild(k).gameObject.GetComponent<SkillButton>();
						if(skillToSearch.skillNumber.Equals(condition.conditionSkillID))
						{
							skillToSearch.RegisterListConditionButton(skill);
							break;
						}
					}
				}
			
			}
			skill.SetConditionSKill();
		}
	}

	/// <summary>
	/// Back does nothing during a valid tutorial state; the tutorial leaves through
	/// BackTutorialButton instead.
	/// </summary>
	private void BackButton(GameObject button)
	{
		if (Main.TutorialManager.IsValidTutorialState()) 
		{
			return;
		}

		SkillSummit ();

	}

	/// <summary>
	/// Sends the selected skill's member skill ID, or a request with no ID set when nothing is
	/// selected. On success the selection is re-set by its own id, and the scene fades to World,
	/// Status or Home, checked in that order. On failure the shared API helper gets the code with a
	/// retrying confirm dialog as its default action; if it does not handle the code, a yes/no
	/// dialog offers the retry.
	/// </summary>
	private void SkillSummit()
	{
		SkillSubmitRequest skillRequest = new SkillSubmitRequest();
		Skill skillSelected = Main.GameManager.player.playerSkillModel.playerSelectedSkill;
		if(skillSelected.IsNotNull())
		{
			skillRequest.memberSkillID = skillSelected.id;
		}
		
		MonoSingleton<SkillAPI>.Instance.Submit(skillRequest, delegate(int code, string message) {
			
			if (API_Code.CodeIsSuccess(code)) 
			{
				if (Main.GameManager.player.playerSkillModel.playerSelectedSkill.IsNotNull())
				{
					Main.GameManager.player.playerSkillModel.SetPlayerSelectedSkillByID(Main.GameManager.player.playerSkillModel.playerSelectedSkill.id);
				}
				ShowSceneFader(true, () =>
				                 {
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
			else 
			{
				AlertDialog.AnimateFinishedDelegate retryButtonAction = delegate 
				{
					SkillSummit();
				};
				
				System.Action defaultAction = delegate 
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
				};
				
				bool hasrHandled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode (code, message, defaultAction);
				if (!hasrHandled) 
				{
					APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, null);
				}
			}
		});
	}

	/// <summary>
	/// Uses the same submit and error handling as SkillSummit, but success advances the tutorial
	/// sequence instead of changing scene.
	/// </summary>
	private void SkillSummitForTutorial()
	{
		SkillSubmitRequest skillRequest = new SkillSubmitRequest();
		Skill skillSelected = Main.GameManager.player.playerSkillModel.playerSelectedSkill;
		if(skillSelected.IsNotNull())
		{
			skillRequest.memberSkillID = skillSelected.id;
		}
		
		MonoSingleton<SkillAPI>.Instance.Submit(skillRequest, delegate(int code, string message) {
			
			if (API_Code.CodeIsSuccess(code)) 
			{
				Main.TutorialManager.NextSequence();
			} 
			else 
			{
				AlertDialog.AnimateFinishedDelegate retryButtonAction = delegate 
				{
					SkillSummitForTutorial();
				};
				
				System.Action defaultAction = delegate 
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
				};
				
				bool hasrHandled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode (code, message, defaultAction);
				if (!hasrHandled) 
				{
					APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, null);
				}
			}
		});
	}

	public void PlayEffectGet()
	{
		effectGet.SetGetEffect();
	}

	/// <summary>
	/// The collider is switched with the visual state, so a disabled upgrade button also ignores
	/// taps. While the linked button's skill is below max level, the price shows priceForLearn from
	/// GetSkillLevel; otherwise it shows MAX. When disabled, the price label and icon drop to half
	/// alpha.
	/// </summary>
	public void SetStateUpgradeSkillButton(bool isActive)
	{
		upgradeButton.gameObject.GetComponent<BoxCollider> ().enabled = isActive;

		SkillLevel skillLevelNext = null;
		if (buttonObj.button.selfSkill.level < buttonObj.button.selfSkill.maxLevel) {
			skillLevelNext = buttonObj.button.selfSkill.GetSkillLevel();
			upgradePrice.text = skillLevelNext.priceForLearn.ToCurrency();
		} else {
			upgradePrice.text = "MAX";
		}

		UI2DSprite upgradeSprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(upgradeButton.gameObject,"icon").GetComponent<UI2DSprite>();
		if (!isActive)
		{
			upgradeButton.SetState(UIButtonColor.State.Disabled,true);
			upgradePrice.alpha = 0.5f;
			upgradeSprite.alpha = 0.5f;
		}
		else
		{
			upgradeButton.SetState(UIButtonColor.State.Normal,true);
			upgradePrice.alpha = 1;
			upgradeSprite.alpha = 1;
		}
	}

	public void SetScrollView(bool isEnable)
	{
		skillTreeScrollview.enabled = isEnable;
	}

	/// <summary>
	/// Fills the description panel by child object names. The required level is green when the
	/// player's level is at least unlockLevel and red otherwise. For example, unlock level 10 at
	/// player level 8 gives [FF0000]10[-].
	/// </summary>
	public void SetSkillDiscriptionPanel(Skill skill)
	{
		selectedSkill = skill;
		skillDiscriptionScrollview.ResetPosition ();
		UILabel temp = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (discriptionPanel, "DiscriptionSkillName").GetComponent<UILabel> ();
		UI2DSprite skillBG = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(discriptionPanel, "SkillBG").GetComponent<UI2DSprite>();
		skillBG.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("info_" + skill.iconPath);
		temp.text = skill.name;
		temp = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(discriptionPanel, "DiscriptionSkillSummary").GetComponent<UILabel>();
		temp.text = Localization.Get(skill.shortSummary);
		temp = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(discriptionPanel, "DiscriptionSkillLevelRequire").GetComponent<UILabel>();
        temp.text = string.Format (Localization.Get ("skill_level_require"), ((int)Main.GameManager.player.level >= skill.unlockLevel) ? "[7FFF00]" + skill.unlockLevel + "[-]" : "[FF0000]" + skill.unlockLevel + "[-]");
		temp = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(discriptionPanel, "DiscriptionSkillRequire").GetComponent<UILabel>();
		string conditionString = string.Empty;

		// A condition line is green when the player owns the condition skill at or above the
		// required level, and red otherwise; names come from the catalog. With no conditions the
		// text is a dash.
		foreach (SkillCondition data in skill.skillCondition) 
		{
			Skill skillCondition = Main.GameManager.player.playerSkillModel.GetSkillFromRefID(data.conditionSkillID);
			if (skillCondition.IsNotNull() && skillCondition.level >= data.conditionSkillLevel)
			{
				conditionString += "[7FFF00] " + Main.SkillManager.modelContainer.GetSkillFromID(data.conditionSkillID).name + " Lv. " + data.conditionSkillLevel + "[-]\n";
			}
			else
			{
				conditionString += "[FF0000] " + Main.SkillManager.modelContainer.GetSkillFromID(data.conditionSkillID).name + " Lv. " + data.conditionSkillLevel + "[-]\n";
			}
		}
		temp.text = string.Format(Localization.Get("skill_condition_require"),conditionString == string.Empty ? "-" : conditionString);
		temp = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(discriptionPanel, "DiscriptionSkillInfo").GetComponent<UILabel>();
		temp.text = Localization.Get(skill.summary);

		if (skill.type == SkillType.GemCombo) {
			gemRequire.SetActive(true);
			UILabel label = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gemRequire,"Label").GetComponent<UILabel>();
			label.text = "x" + skill.gemNumber;
		} else {
			gemRequire.SetActive (false);
		}

		StartCoroutine(AnimateScrollView());

	}

	/// <summary>
	/// Resets the bar to 0.4, then lowers it by the frame time every frame until it reaches 0 or
	/// below, so the slide takes about 0.4 seconds. Only the first call in the scene waits 0.2
	/// seconds before sliding. A call made while another is running does not stop the earlier one.
	/// </summary>
	private IEnumerator AnimateScrollView()
	{
		scrollBar.value = 0.4f;
		if(isFirstTime)
		{
			scrollBar.value = 0.4f;
			yield return new WaitForSeconds(0.2f);
			scrollBar.value = 0.4f;
			Debug.Log("FirstTime");
			isFirstTime = false;
		}
		while (scrollBar.value > 0)
		{
			scrollBar.value -= Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Re-sets the selected skill by its own id before reading it, then shows its icon, name and
	/// index level on the desk. With no selection the desk is left as it was. When called for a
	/// skill change during tutorial step Skill_5, it submits the skill for the tutorial and ends
	/// input detection.
	/// </summary>
	public void SetSkillDesk(bool isOnchangeSkill)
	{
		if(Main.GameManager.player.playerSkillModel.playerSelectedSkill.IsNotNull())
		{
			Main.GameManager.player.playerSkillModel.SetPlayerSelectedSkillByID(Main.GameManager.player.playerSkillModel.playerSelectedSkill.id);
		}

		Skill skill = Main.GameManager.player.playerSkillModel.playerSelectedSkill;
		if (skill.IsNotNull()) {
			UI2DSprite spriteSkill = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (skillDeskObj, "SkillIcon").GetComponent<UI2DSprite>();
			spriteSkill.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(skill.iconPath);
			UILabel nameSkillLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (skillDeskObj, "SkillNameLabel").GetComponent<UILabel>();
			nameSkillLabel.text = skill.name;
			nameSkillLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (skillDeskObj, "SkillLVLabel").GetComponent<UILabel>();
			nameSkillLabel.text = "Lv." + skill.sl.indexLevel;

			Debug.Log("SetSkillDesk :: " + skill.sl.indexLevel);

            if(isOnchangeSkill && Main.TutorialManager.IsValidTutorialState() && Main.TutorialManager.GetCurrentTutorialSequenceKey() == "Skill_5")
            {
                SkillSummitForTutorial();
                StopDectectInput();
            }
		}
	}

	private void OnClickButton( GameObject unit )
	{
		unit.GetComponent<SkillButton>().SelectedSkill();
	}

	/// <summary>
	/// A skill can be dragged only when it is learned (level 1 or more), is not the selected skill
	/// (compared by reference), and is not passive, special passive or gem combo.
	/// </summary>
	public bool IsSkillReadyToDrag(SkillButton skill)
	{
		return skill.selfSkill.level >= 1 && skill.selfSkill != Main.GameManager.player.playerSkillModel.playerSelectedSkill && skill.selfSkill.type != SkillType.Passive  && skill.selfSkill.type != SkillType.PassiveSpecial && skill.selfSkill.type != SkillType.GemCombo;
	}

	/// <summary>
	/// The coroutine is started by name so that release and thumb drag can stop it by name. Release
	/// also restores scroll dragging and tweens the button back to scale 1 over 0.2 seconds.
	/// </summary>
	public void OnPressHoldButton( GameObject unit , bool state 	)
	{
		UIDragScrollView drag = unit.GetComponent<UIDragScrollView>();
		if (state) {
			SkillButton skill = unit.GetComponent<SkillButton>();
			if( IsSkillReadyToDrag(skill) )
			{
				StartCoroutine("delayToSelect",unit);
			}
		} else {
			StopCoroutine("delayToSelect");
			drag.enabled = true;
			TweenScale.Begin(unit , 0.2f, new Vector3(1,1,1));
		}
	}

	public void Dragged(GameObject go)
	{
		StartCoroutine("delayToSelect",go);
	}

	public void OnDragButtonThumb(GameObject go)
	{
		StopCoroutine("delayToSelect");
	}

	/// <summary>
	/// Waits one frame so that a release or thumb drag in that frame can cancel it. It then
	/// disables scroll dragging for the button, adds a ring ball showing the skill icon under the
	/// drag panel, scales the ball to 1.5 over 0.1 seconds and selects the skill.
	/// </summary>
	private IEnumerator delayToSelect(GameObject unit)
	{
		yield return null;

		UIDragScrollView dragScroll = unit.GetComponent<UIDragScrollView>();
		dragScroll.enabled = false;

		SkillButton skillButton = unit.GetComponent<SkillButton>();
		GameObject ringBallObj = MonoSingleton<GameObjectUtil>.Instance.AddChild (dragPanel, ringBall);
		UI2DSprite deskSprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (ringBallObj, "SkillIcon").GetComponent<UI2DSprite>();
		deskSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(skillButton.selfSkill.iconPath);
		SkillBallCtrl ringBallCtrl = ringBallObj.GetComponent<SkillBallCtrl> ();
		ringBallCtrl.SetSkillBall (skillButton);
		TweenScale.Begin (ringBallObj, 0.1f, new Vector3(1.5f,1.5f,1.5f));

		unit.GetComponent<SkillButton>().SelectedSkill();

	}

    /// <summary>
    /// Returns false for steps that press a button themselves (Skill_1, Skill_3), wait for a drag
    /// (Skill_5) or submit (Skill_8), and for both save keys. Pointer-placing steps, Skill_4 and
    /// unlisted keys return true. BlazingSlash is found by child name on every call.
    /// </summary>
    public bool OnSequenceDonePartial(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
    {
        print("Current SWQUENCE  " + currentSequence);
        GameObject blazingSlash = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (skillContrainer, "BlazingSlash");
        switch(key)
        {
            case "Skill_0":
                Main.TutorialManager.SetPositionOfPointer(blazingSlash.transform.position, false, TutorialEventLists.PointerAction.Hold);
                break;
            case "Skill_1":
                blazingSlash.GetComponent<SkillButton>().OnClickThumb();
                return false;
            case "Skill_2":
                Main.TutorialManager.SetPositionOfPointer(upgradeButton.transform.position, false, TutorialEventLists.PointerAction.Hold);
                break;
            case "Skill_3":
                upgradeButton.GetComponent<SkillUpButton>().OnClick();
                return false;
            case "Skill_4":
                return true;
            case "Skill_5":
                {
                    Debug.Log("SKILL 5");
                    GameObject skillDesk = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (skillDeskObj, "SkillIcon");
                    InitPointer(blazingSlash.transform.position,skillDesk.transform.position,2.5f);
                    StartDetectedInput();
                    return false;
                }
            case "Skill_6":
                {
                    Debug.Log("SKILL 6");
                    Vector3 pos =  MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(MonoInstance<StatusBar>.Instance.backButton.gameObject,CameraUtil.Pivot.Left);
                    Main.TutorialManager.SetPositionOfPointer(pos, false, TutorialEventLists.PointerAction.Hold);
                    break;
                }
            case "Skill_8":
                BackTutorialButton();
                return false;
            case "SkillUpgrade_Save":
                return false;
            case "SkillSubmit_Save":
                return false;
        }
        return true;
    }

    private void StopDectectInput()
    {
        isDetectedInput = false;
        StopAllCoroutines();
        DestroyPointer();
    }

    private void StartDetectedInput()
    {
        StartCoroutine(DetectInput());
    }


    /// <summary>
    /// Shows the pointer after 2 seconds without any key or mouse button held. Any held input hides
    /// the pointer and restarts the 2-second count. The loop ends only when isDetectedInput is
    /// cleared. StopDectectInput also stops every coroutine on this object, including a running
    /// scroll animation.
    /// </summary>
    IEnumerator DetectInput()
    {
        bool isShow = false;
        float counting = 2f;
        isDetectedInput = true;
        while(isDetectedInput)
        {
            counting -= Time.deltaTime;
            if(counting <= 0f && !isShow)
            {
                ShowPointer();
                isShow = true;
            }

            if(Input.anyKey)
            {
                counting = 2f;
                isShow = false;
                HidePointer();
            }
            yield return null;
        }
    }

    private void InitPointer(Vector3 startPos, Vector3 endPos, float duration, int round = 0, float startDelay = 0)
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
    /// The selected skill must be set here, because its id is read without a null check. On success
    /// the scene fades and the tutorial manager changes to Home. On failure both branches offer the
    /// retry through a confirm dialog.
    /// </summary>
    private void BackTutorialButton()
    {
        SkillSubmitRequest skillRequest = new SkillSubmitRequest();
        skillRequest.memberSkillID = Main.GameManager.player.playerSkillModel.playerSelectedSkill.id;

        
        MonoSingleton<SkillAPI>.Instance.Submit(skillRequest, delegate(int code, string message) {
            
            if (API_Code.CodeIsSuccess(code)) 
            {
                Main.GameManager.player.playerSkillModel.SetPlayerSelectedSkillByID(Main.GameManager.player.playerSkillModel.playerSelectedSkill.id);
                ShowSceneFader(true, () =>
                    {
                        Main.TutorialManager.ChangeScene(GameManager.Scene.Home);
                    });
            } 
            else 
            {
                AlertDialog.AnimateFinishedDelegate retryButtonAction = delegate 
                {
                    BackTutorialButton();
                };

                System.Action defaultAction = delegate 
                {
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                };

                bool hasrHandled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode (code, message, defaultAction);
                if (!hasrHandled) 
                {
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                }
            }
        });
    }

}
