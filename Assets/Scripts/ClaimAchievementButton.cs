/*
 * Drives the claim button of one achievement row. Init stores the PlayerAchievement, and OnClick
 * sends a claim request for its member achievement level ID, with a loading dialog open until the
 * server answers. On success it compares the soul-stone reward's guardian against the server's
 * guardian list and may show a level-up dialog, updates the player from the response, and logs an
 * analytics event. It then turns the button off, relabels it as claimed and refreshes the
 * achievement tab after a short delay. On failure it offers a retry that repeats the whole claim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
public class ClaimAchievementButton : MonoBehaviour
{
    #region Private Variables
    PlayerAchievement playerAchievement;
    private static GuardianLevelUpDialog.AfterCloseCallBack arp;
    #endregion


    #region Events    
    /// <summary>
    /// Must run before OnClick, because ClaimAchievement reads the stored achievement's level ID,
    /// data, level and reward.
    /// </summary>
    public void Init(PlayerAchievement playerAchievement)
    {
        this.playerAchievement = playerAchievement;
    }

    public void OnClick()
    {
        ClaimAchievement();
    }
    #endregion

    #region Private Methods
    private void ClaimAchievement()
    {
        APILoadingDialog loadingDialog = new APILoadingDialog();
        loadingDialog.StartAPILoading(null);

        var request = new AchievementClaimRequest((int)playerAchievement.memberAchievementLevelID);//set the realID because the achievement has changed

        AchievementData achiev = playerAchievement.achievementData;
        // The label is built before the request, so the callback logs the achievement as it was
        // when claimed; e.g. id 12 named Slayer at level 3 gives "12 (Slayer ,LV.3)".
        string analyticLabel = achiev.id + " (" + achiev.name + " ,LV." + playerAchievement.achievementLevelData.level + ")";

        MonoSingleton<AchievementAPI>.Instance.Claim(request, (int code, string message, AchievementClaimData achievementClaimData) =>
        {
            loadingDialog.StopAPILoading(null);
            // On success, the guardian comparison reads the local player's guardians before
            // UpdatePlayer applies the claim response.
            if (API_Code.CodeIsSuccess(code))
            {
                //check player acquire new guardian function
                CheckGuardianLevelup(achievementClaimData.memberReward.playerGuardians);

                //update player
                Main.GameManager.player.UpdatePlayer(achievementClaimData);

                Main.AnalyticManager.Send(AnalyticCategory.Achievement, AnalyticAction.Claim, analyticLabel);
                Claimed();
            }
            else
            {
                // Retry re-enters ClaimAchievement, which opens a new loading dialog and builds a
                // fresh request.
                AlertDialog.AnimateFinishedDelegate retryButtonAction = (() =>
                {
                    ClaimAchievement();
                });

                Action CheckDefaultHandle = () =>
                {
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                };

                // The shared helper is offered the code first, together with CheckDefaultHandle, a
                // one-button alert whose confirm retries. Only when the helper reports the code as
                // not handled does this show a yes/no alert whose yes retries.
                bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, CheckDefaultHandle);
                if (!handled)
                {
                    APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, null);
                }
            }
        });
    }

    private void Claimed()
    {
        // In the claimed state the button sprite and the BoxCollider that receives clicks are
        // turned off, and the label shows the localized claimed text in green.
        var textLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Label").GetComponent<UILabel>();

        var sprite = gameObject.GetComponent<UI2DSprite>();
        sprite.enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;
        textLabel.text = Localization.Get("system_button_claimed");
        textLabel.color = Color.green;

        //update coin and gem
        MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();

        // RefreshPanel waits 0.1 seconds before asking the quest panel's QuestTabController to
        // rebuild the Achievement tab.
        StartCoroutine(RefreshPanel());
    }

    IEnumerator RefreshPanel()
    {
        yield return new WaitForSeconds(0.1f);

        MonoInstance<HotTopicManager>.Instance.questPanel.GetComponent<QuestTabController>().RefreshQuestTab(QuestTabController.QuestTabType.Achievement);
    }

    void CheckGuardianLevelup(List<Guardians> serverGds)
    {
        // Only soul-stone rewards are checked. The reward is cast to RewardSoulStone to get its
        // guardian refID, and that guardian is looked up in both the local list and the server
        // list.
        if (playerAchievement.achievementLevelData.reward.type == RewardType.SoulStone)
        {
            RewardSoulStone rewardSs = (RewardSoulStone)playerAchievement.achievementLevelData.reward;

            Guardians currentDeck = Main.GameManager.player.guardians.guardiansList.Find(x => (int)x.refID == rewardSs.refID);

            Guardians serverDeck = serverGds.Find(x => (int)x.refID == rewardSs.refID);

            CheckGuardianDifferent(currentDeck, serverDeck);
        }
    }


    void CheckGuardianDifferent(Guardians current, Guardians server)
    {
        // For the same guardian, a dialog appears only when the server level is higher; e.g. local
        // 2 and server 3 gives a 2 to 3 dialog, while equal levels show nothing. Different refIDs
        // always show a dialog from the local level to the server level.
        if ((int)current.refID == (int)server.refID)
        {
            if (server.level > current.level)
            {
                GuardianLevelupBean levelup = new GuardianLevelupBean(server, current.level, server.level);
                ShowGuardianLevelUpDialog(levelup);
            }
        }
        else
        {
            GuardianLevelupBean levelup = new GuardianLevelupBean(server, current.level, server.level);
            ShowGuardianLevelUpDialog(levelup);
        }
    }

    void ShowGuardianLevelUpDialog(GuardianLevelupBean gdLevelUp)
    {
        string analyticLabel = gdLevelUp.guardian.refID + "(" + gdLevelUp.guardian.name + ")";
        Main.AnalyticManager.Send(AnalyticCategory.Guardians, AnalyticAction.Unlock_Guardian, analyticLabel);
        // The dialog takes the old level from the bean and the new level from the server
        // guardian's guardianLevel, and its close callback does nothing. The Unlock_Guardian
        // analytics event is sent before it opens.
        GuardianLevelUpDialog gdLevelUpDialog = new GuardianLevelUpDialog((int)gdLevelUp.guardian.refID, gdLevelUp.oldLevel, gdLevelUp.guardian.guardianLevel, () => { });
        gdLevelUpDialog.Show(true, null);
    }
    #endregion 
}
