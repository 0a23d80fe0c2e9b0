/*
 * Claims one player daily quest through the daily quest API, showing a loading dialog while the
 * call runs. On success, it checks a soul stone reward for a guardian level-up, applies the
 * response to the player, sends analytics and turns the button into a green "claimed" label. On
 * failure, the default API helper handles codes it recognises, and otherwise a yes/no dialog
 * offers a retry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ClaimDailyQuestButton : MonoBehaviour
{
    /// <summary>
    /// Set by Init and read on every claim, so Init must run before OnClick.
    /// </summary>
    private PlayerDailyQuest playerDailyQuest;

    public void Init(PlayerDailyQuest playerDailyQuest)
    {
        this.playerDailyQuest = playerDailyQuest;
    }

    public void OnClick()
    {
        ClaimDailyQuest();
    }

    private void ClaimDailyQuest()
    {
        var loadingDialog = new APILoadingDialog();
        // The callback stops this dialog first, whether the claim succeeded or failed.
        loadingDialog.StartAPILoading();

        var param = new DailyQuestClaimRequest(playerDailyQuest.id);

        var dailyQuestData = playerDailyQuest.dailyQuestData;
        // This is built before the request so the callback can reuse it; id 12 with name Gold
        // gives "12 (Gold)".
        string analyticLabel = dailyQuestData.id + " (" + dailyQuestData.name + ")";

        MonoSingleton<DailyQuestAPI>.Instance.Claim(param, (code, message, dailyQuestClaimData) => {
            loadingDialog.StopAPILoading();

            if (API_Code.CodeIsSuccess(code)){
                
                // This runs before UpdatePlayer, so the local guardian list is read before the
                // response is applied.
                CheckGuardianLevelup(dailyQuestClaimData.memberReward.playerGuardians);

                Main.GameManager.player.UpdatePlayer(dailyQuestClaimData);
                
                Main.AnalyticManager.Send(AnalyticCategory.Daily_Quest, AnalyticAction.Claim, analyticLabel);

                this.Claimed();
            }else{

                // A retry reruns the whole claim, with a new loading dialog and request.
                AlertDialog.AnimateFinishedDelegate retryButtonAction = () => {
                    this.ClaimDailyQuest();
                };
                System.Action defaultCallback = () => {
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                };
                // Returns whether the helper handled the code; if it did not, the yes/no retry
                // dialog is shown instead.
                var isDefaultHandle = MonoSingleton<CheckDefaultAPIHelper>.Instance
                    .CheckAndHandleDefaultSyncAPICode(code, message, defaultCallback);
                if (!isDefaultHandle)
                {
                    APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
                }
            }
        });
    }
    
    private void Claimed()
    {
        var label = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Label").GetComponent<UILabel>();
        var sprite = gameObject.GetComponent<UI2DSprite>();

        // Hiding the sprite and disabling the collider stop further clicks on the claimed quest.
        sprite.enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;

        label.text = Localization.Get("system_button_claimed");
        label.color = Color.green;

        MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
        StartCoroutine(RefreshPanel());
    }

    IEnumerator RefreshPanel(){
        // Waits 0.1 seconds of scaled game time before rebuilding the daily quest tab.
        yield return new WaitForSeconds(0.1f);
        MonoInstance<HotTopicManager>.Instance.questPanel.GetComponent<QuestTabController>().RefreshQuestTab(QuestTabController.QuestTabType.DailyQuest);
    }
    #region CheckGuardianLevelup

    private void CheckGuardianLevelup(List<Guardians> serverGds)
    {
        // Only soul stone rewards are checked, and the guardian is looked up by the reward refID
        // in both lists.
        if (playerDailyQuest.dailyQuestData.reward.type == RewardType.SoulStone){
            var rewardSs = (RewardSoulStone)playerDailyQuest.dailyQuestData.reward;
            Guardians currentGd = Main.GameManager.player.guardians.guardiansList.Find(x => ((int)x.refID) == rewardSs.refID);
            Guardians serverGd = serverGds.Find(x => ((int)x.refID) == rewardSs.refID);
            CheckGuardianDifferent(currentGd, serverGd);
        }
    }

    private void CheckGuardianDifferent(Guardians current, Guardians server)
    {
        // When the ids match, the dialog appears only if the level rose; for example, current 3
        // and server 5 give old level 3 and new level 5.
        if ((int)current.refID == (int)server.refID)
        {
            // check case level up
            if (server.level > current.level)
            {
                GuardianLevelupBean gdLevelUp = new GuardianLevelupBean(server, current.level, server.level);
                ShowGuardianLevelUpDialog(gdLevelUp);
            }
        }
        else
        {// case found guardian new
            GuardianLevelupBean gdLevelUp = new GuardianLevelupBean(server, current.level, server.level);
            ShowGuardianLevelUpDialog(gdLevelUp);
        }
    }

    private void ShowGuardianLevelUpDialog(GuardianLevelupBean gdLevelUp)
    {
        // Each dialog shown here is also reported as an Unlock_Guardian event.
        string analyticLabel = gdLevelUp.guardian.refID + "(" + gdLevelUp.guardian.name + ")";
        Main.AnalyticManager.Send(AnalyticCategory.Guardians, AnalyticAction.Unlock_Guardian, analyticLabel);
        GuardianLevelUpDialog gdlevelUp = new GuardianLevelUpDialog((int)gdLevelUp.guardian.refID, gdLevelUp.oldLevel, gdLevelUp.guardian.guardianLevel, () => {
        });
        gdlevelUp.Show(true);
    }
    #endregion CheckGuardianLevelup
}
