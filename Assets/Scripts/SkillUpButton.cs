/*
 * Upgrades the linked button's skill by one level. OnClick uses the player's copy of the skill
 * when owned, else the catalog entry, and below max level asks for confirmation. On yes it checks
 * coins and either calls OnLevelUp or shows a not-enough-coin dialog. OnLevelUp sends the upgrade
 * request behind a loading dialog and, on success, updates the player and status bar and calls
 * AfterGetDataFromAPI, which refreshes the button and shows a success popup.
 */
using UnityEngine;

public class SkillUpButton : MonoBehaviour {

	public SkillButton button;
	private Skill skillSelected;
	
	public void OnClick()
	{
		Skill skill = Main.SkillManager.modelContainer.GetSkillFromID(button.skillNumber);
		if(Main.GameManager.player.playerSkillModel.RefIDplayerSkillDict.ContainsKey(button.skillNumber))
		{
			skill = Main.GameManager.player.playerSkillModel.GetSkillFromRefID(button.skillNumber);
		}
		skillSelected = skill;
		if(skill.level < skill.maxLevel)
		{
			SkillLevel skillLevel = skill.GetSkillLevel();
			TutorialAlertDialog.ShowYesNoPopup (string.Format(Localization.Get("dialog_skill_learn_title"), skill.name , skillLevel.indexLevel + 1), string.Format(Localization.Get("dialog_skill_learn_detail"), skillLevel.priceForLearn.ToCurrency() ,skill.name, skillLevel.indexLevel + 1), () => {

                // Coins are checked only once the player confirms, against the price read before
                // the popup opened.
                if ((int)Main.GameManager.player.playerCoin >= skillLevel.priceForLearn) {
                    OnLevelUp();
                }else {
                    PurchaseAlertDialog.Show(AlertDialog.DialogType.NoCoin, new System.Collections.Generic.List<System.Object> {
                            skillLevel.priceForLearn.ToCurrency(), ((int)Main.GameManager.player.playerCoin).ToCurrency()
                        }, null, null);
                }
                    
            });
		}
	}
	
	private void AfterGetDataFromAPI(string name , int level)
	{
		Debug.Log ("skill Level" + skillSelected.level);
		button.SetSelfEnable (Main.GameManager.player.playerSkillModel.GetSkillFromRefID(button.skillNumber));
		button.CheckConditionForUpgrade ();
		button.ConditionButtonSetCondition ();
		button.CheckStatus ();
		Debug.Log("AfterGetDataFromAPI level.indexLevel :: " + level);
		
		AlertDialog.ShowSuccessPopup (Localization.Get ("dialog_shop_buy_success_title"), string.Format (Localization.Get ("dialog_skill_learn_success_detail"), name , level), () => {
            // At tutorial step Skill_3, closing the success popup advances the tutorial and
            // disables this button's collider, so it takes no further clicks.
            if(Main.TutorialManager.IsValidTutorialState() && Main.TutorialManager.GetCurrentTutorialSequenceKey() == "Skill_3")
            {
                Main.TutorialManager.NextSequence();
                GetComponent<BoxCollider>().enabled = false;
            }
			MonoInstance<SkillSceneController>.Instance.PlayEffectGet();
			MonoInstance<SkillSceneController>.Instance.SetSkillDesk(false);
		});
	}

	private void OnLevelUp()
	{
		APILoadingDialog apiLoading = new APILoadingDialog();
		apiLoading.StartAPILoading(null);

		// The skill ID comes from the catalog entry for skillNumber, not from the player's copy
		// chosen in OnClick.
		Skill skill = Singleton<SkillModelContainer>.Instance.GetSkillFromID(button.skillNumber);
		SkillUpgradeRequest request = new SkillUpgradeRequest();
		request.skillID = skill.skillID;
		MonoSingleton<SkillAPI>.Instance.Upgrade(request, delegate(int code, string message, SkillUpgradeData skillUpgradeData) 
			{
			apiLoading.StopAPILoading(() =>
				{
					if(API_Code.CodeIsSuccess(code))
					{
						Main.GameManager.player.UpdatePlayer(skillUpgradeData);
						MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();

						// Reaching level 1 is also logged as an unlock, in addition to the upgrade
						// event below.
						if (skillUpgradeData.playerSkill.level == 1) 
						{
							Main.AnalyticManager.Send(AnalyticCategory.Skill, AnalyticAction.Unlock_Skill, skill.skillID + " (" + skill.name + ")");
						}

						Main.AnalyticManager.Send(AnalyticCategory.Skill, AnalyticAction.Upgrade_Skill, skill.skillID + " (" + skill.name + " ,LV." + skillUpgradeData.playerSkill.level + ")");
						AfterGetDataFromAPI(skillUpgradeData.playerSkill.name , skillUpgradeData.playerSkill.level);
					}
					else
					{
						AlertDialog.AnimateFinishedDelegate retryButtonAction = delegate 
						{
							OnLevelUp();
						};
						
						System.Action defaultAction = delegate 
						{
							APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
						};
						
						// The shared helper gets the code with a retrying confirm dialog as its
						// default action; when it does not handle the code, a yes/no dialog offers
						// the retry instead.
						bool hasrHandled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode (code, message, defaultAction);
						
						if (!hasrHandled) 
						{
							APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, null);
						}
					}
				});
			});
	}
}
