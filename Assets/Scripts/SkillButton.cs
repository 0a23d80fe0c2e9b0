/*
 * Drives one skill tile in the skill scene: it draws the skill's icon, level text, selection
 * sprite and prerequisite markers, and reports gestures to the scene controller. Tap-down and
 * double tap both go through SelectedSkill, which updates the controller's description panel,
 * selection and upgrade button state. A double tap or long press also selects or drags the skill
 * when the controller says it is ready to drag. CheckCondition is the shared test of whether the
 * skill can be upgraded now, and the upgrade button, status marker and level label all use it.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour , IGestureListener {

	public int skillNumber;
	public Skill selfSkill;
	public bool onSelect;

	public System.Collections.Generic.List<SkillButton> conditionButton;
	public GameObject statusButton;

	void Start ()
	{
	    if ( conditionButton.IsNull() )
	    {
            conditionButton = new System.Collections.Generic.List<SkillButton>();
	    }
	}

	/// <summary>
	/// Adds a GestureDetector only if one is missing, then has the widget send its gestures to this
	/// tile.
	/// </summary>
	public void SetUpGesture()
	{
	    if (GetComponent<GestureDetector>().IsNull())
	    {
	        gameObject.AddComponent<GestureDetector>();
	    }
		GetComponent<UIWidget>().useDetectGesture = true;
		GetComponent<UIWidget>().gestureListener = this;
		
	}
	
	#region IGestureListener implementation


	public void OnGestureDown (GameObject go)
	{
		Debug.Log("DOWN");
		OnClickThumb();
	}
	
	public void OnGestureShowPress (GameObject go)
	{
		Debug.Log("OnShowPress");
	}

	public bool OnGestureSingleTapUp(GameObject go)
	{
		Debug.Log("OnSingleTapUp");
		return true;
	}
	
	public bool OnGestureDoubleTap (GameObject go)
	{
		Debug.Log("DoubleTap");

        var skillsceneController = MonoInstance<SkillSceneController>.Instance;
		SelectedSkill();
		

		// Only when the skill is ready to drag does a double tap also make it the player's
		// selected skill, open the skill desk and emit a particle at the controller's marker.
		if (skillsceneController.IsSkillReadyToDrag(this) )
		{
		    Main.GameManager.player.playerSkillModel.SetPlayerSelectedSkillByRefID(selfSkill.skillID);
			skillsceneController.SetSkillDesk(true);
			MonoInstance<ParticleEmitterUtil>.Instance.Emit(skillsceneController.particlePref, skillsceneController.particleLocate.transform.position);
		}

		return true;
	}

    public bool OnGestureScroll(GameObject go, Vector2 distance)
    {
		// Re-enables the drag-scroll component so that a scroll gesture drags the scroll view.
		gameObject.GetComponent<UIDragScrollView>().enabled = true;
        return true;
    }

    public void OnGestureLongPress(GameObject go)
    {
        var skillsceneController = MonoInstance<SkillSceneController>.Instance;

        if( skillsceneController.IsSkillReadyToDrag(this) )
        {
            MonoInstance<SkillSceneController>.Instance.Dragged(gameObject);
        }

    }
    public bool OnGestureFling(GameObject go, Vector3 mouseDownPosition, Vector3 mouseUpPosition, Vector2 velocity)
    {
        return true;
    }
    #endregion


    public void OnClickThumb()
	{
        SelectedSkill();

        // The tutorial advances only while its current sequence key is Skill_1.
        if( Main.TutorialManager.IsValidTutorialState() && Main.TutorialManager.GetCurrentTutorialSequenceKey() == "Skill_1" )
        {
            Main.TutorialManager.NextSequence();
        }
    }

    public void SelectedSkill()
    {
        // The description panel is rebuilt only when a different skill is picked. The rest of this
        // method runs on every selection.
        if (selfSkill != MonoInstance<SkillSceneController>.Instance.selectedSkill)
        {
            MonoInstance<SkillSceneController>.Instance.SetSkillDiscriptionPanel(selfSkill);
        }
        MonoInstance<SkillSceneController>.Instance.selectedDelegate(gameObject.name);
        MonoInstance<SkillSceneController>.Instance.buttonObj.button = this;

        CheckConditionForUpgrade();
    }

    public void SetSelected (string name) {
	    
        UIButton buttonImg = gameObject.GetComponent<UIButton>();
        string imageName = "button_glass";
	    // Passive, PassiveSpecial and GemCombo skills use the passive sprites, so four sprites
	    // cover the selected and unselected states of each group.
	    if( name == gameObject.name )
        {
	        onSelect = true;
	        if(selfSkill.type == SkillType.GemCombo
               || selfSkill.type == SkillType.Passive
	            || selfSkill.type == SkillType.PassiveSpecial)
	        {
	            imageName = "button_glass_passive_highlight";
	        }
            else
	        {
	            imageName = "button_glass_selected";
	        }
        }
        else
        {
            onSelect = false;
            if (selfSkill.type == SkillType.GemCombo
                || selfSkill.type == SkillType.Passive
                || selfSkill.type == SkillType.PassiveSpecial)
            {
                imageName = "button_glass_passive";
            }
            else
            {
                imageName = "button_glass";
            }
        }

        buttonImg.normalSprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(imageName);
	}

    public void SetSkillInformation(bool isUnlock)
    {
        UILabel levelText = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "SkillLevel").GetComponent<UILabel>();
    
        // An upgradable skill at level 2 of 5 shows 2/5. A locked skill shows LV. followed by its
        // unlock level. A maxed skill always shows the level/max form.
        if (isUnlock || selfSkill.level >= selfSkill.maxLevel)
        {
            levelText.text = "" + selfSkill.level + "/" + selfSkill.maxLevel;
        }
        else
        {
            levelText.text = "LV." + selfSkill.unlockLevel;
        }
    }

    public void SetConditionSKill()
    {
        for (int i = 0; i < selfSkill.skillCondition.Length; i++)
        {
            // Starts from the catalog skill and swaps in the player's copy when the player owns
            // it, so an unowned prerequisite is judged at the catalog's level.
            Skill skill = Main.SkillManager.modelContainer.GetSkillFromID(selfSkill.skillCondition[i].conditionSkillID);
            if (Main.GameManager.player.playerSkillModel.RefIDplayerSkillDict.ContainsKey(selfSkill.skillCondition[i].conditionSkillID))
            {
                skill = Main.GameManager.player.playerSkillModel.GetSkillFromRefID(selfSkill.skillCondition[i].conditionSkillID);
            }


			// A condition that names this same skill gets no marker. Markers use the children
			// Condition1, Condition2 and so on, by index.
			if (skill.skillID != selfSkill.skillID)
			{
					UI2DSprite conditionImg = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Condition" + (i + 1)).GetComponent<UI2DSprite>();
					
					if ((skill.level >= selfSkill.skillCondition[i].conditionSkillLevel) && ((int)Main.GameManager.player.level >= selfSkill.unlockLevel))
					{
						//성공 색깔
						conditionImg.sprite2D
							= MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("SkillCondition_Enable");
					}
					else
					{
						//실패 색깔
						conditionImg.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("SkillCondition_Disable");

					}
			}
        }
        CheckStatus();
    }

    public bool CheckCondition()
    {
        int cnt = 0;
        for (int i = 0; i < selfSkill.skillCondition.Length; i++)
        {
            // If the lookup gives null, the condition counts as unmet.
            Skill skill = Main.GameManager.player.playerSkillModel.GetSkillFromRefID(selfSkill.skillCondition[i].conditionSkillID);
            
            if(skill.IsNotNull())
            {
                if ((skill.level >= selfSkill.skillCondition[i].conditionSkillLevel) && ((int)Main.GameManager.player.level >= selfSkill.unlockLevel))
                {
                    ++cnt;
                }
            }
        }
        // Every condition must pass, the player must reach unlockLevel, and the skill must be
        // below max. With two conditions and one met, cnt is 1 and the result is false. With no
        // conditions, only the level checks apply.
        if (cnt >= selfSkill.skillCondition.Length && (int)Main.GameManager.player.level >= selfSkill.unlockLevel && selfSkill.level < selfSkill.maxLevel)
        {
            return true;
        }
        return false;
    }

    public void CheckConditionForUpgrade()
    {
        MonoInstance<SkillSceneController>.Instance.SetStateUpgradeSkillButton(CheckCondition());
    }

    public void CheckStatus()
    {
        bool isUnlock = false;
        // A maxed skill never shows the status marker, and its label then falls back to the
        // level/max form.
        if (selfSkill.level < selfSkill.maxLevel)
        {
            isUnlock = CheckCondition();
        }

        statusButton.SetActive(isUnlock);
        SetSkillInformation(isUnlock);

    }

    public void SetSelfEnable(Skill skill = null)
    {
        if (skill != null)
        {
            selfSkill = skill;
        }

        UI2DSprite skillIcon = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "SkillIcon").GetComponent<UI2DSprite>();
        // At level 0 the icon is loaded under its name with _disable appended.
        if (selfSkill.level > 0)
        {
           
            Debug.Log("SetSelfEnable :: " + selfSkill.iconPath);
            skillIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(selfSkill.iconPath);
        }
        else
        {
            Debug.Log("SetSelfEnable :: " + selfSkill.iconPath + "_disable");
            skillIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(selfSkill.iconPath + "_disable");
        }
    }

    public void RegisterListConditionButton(SkillButton conditionSkill)
    {
        conditionButton.Add(conditionSkill);
    }

    /// <summary>
    /// Refreshes the markers of every registered dependent tile, and each tile then refreshes its
    /// own status and label.
    /// </summary>
    public void ConditionButtonSetCondition()
    {
        foreach (SkillButton sb in conditionButton)
        {
            sb.SetConditionSKill();
        }
    }
}
