/*
 * Starts the ready stage when the player has enough energy: it checks the multiplied energy cost,
 * asks the server to start the stage, and on success loads rewards and switches to gameplay. A
 * failed call offers a retry that repeats the whole request.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class StartButton : MonoBehaviour
{
    public void OnClick()
    {
        GameManager gameManager = Main.GameManager;
        ObscuredInt playerEnergy = gameManager.player.energy.value;
        Stage stage = gameManager.stageForReady;
        // The cost comes from StageCalculate, so the multiplier is applied and rounded up before
        // the comparison.
        int stageEnergyRequire = StageVisitorFactory.CreateStageCalculate(stage).GetCalculateEnergy();
        if (playerEnergy >= stageEnergyRequire)
        {
            gameManager.isOpenReadyForPlayPanel = false;
            StartStageGeneral(stage);
        }
        else
        {
            // The dialog gets the required energy first, then the player's current energy.
            PurchaseAlertDialog.Show(
                AlertDialog.DialogType.NoEnergy,
                new List<object>()
                {
                    stageEnergyRequire,
                    playerEnergy
                });
        }
    }

    public void StartStageGeneral(Stage stageHolding)
    {
        APILoadingDialog apiLoading = new APILoadingDialog();
        apiLoading.StartAPILoading();

        // Only StageGeneral stages can start here; any other Stage type throws
        // InvalidCastException on this cast.
        StageGeneral stageGeneral = (StageGeneral)stageHolding;
        var friend = Main.GameManager.friend;
        // A friend id of 0 is sent when no friend is selected.
        var stageStartRequest = new StageStartRequest(stageGeneral.id, friend.IsNotNull() ? Main.GameManager.friend.memberfriendID : 0);
        MonoSingleton<StageAPI>.Instance.StageStart(stageStartRequest, (int code, string message, StageStartData stageStartData) =>
        {
            // Loading is stopped first, in both the success path and the failure path.
            apiLoading.StopAPILoading();
            if (API_Code.CodeIsSuccess(code))
            {
                Main.GameManager.player.UpdatePlayer(stageStartData);
                // The server's item ids are turned into this stage's drop rewards before the game
                // scene is set up with them.
                var rewards = stageHolding.GetRewardsByItemIDs(stageStartData.itemIDs);
                Main.GameManager.gameScence.SetGameSence(stageHolding, rewards);
                MonoInstance<StatusBar>.Instance.SetEnergyLabel(Main.GameManager.player.energy.value, Main.GameManager.player.baseLevelStatus.maxEnergy);
                MonoInstance<FriendController>.Instance.ChangeToGamePlayScene();
            }
            else
            {
                AlertDialog.AnimateFinishedDelegate retryButtonAction = () =>
                {
                    StartStageGeneral(stageHolding);
                };
                Action defaultRetryButtonAction = () =>
                {
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                };
                // The shared helper gets the first chance to handle the error code; only when it
                // returns false is the yes/no retry dialog shown, with no action on no.
                var isHandleDefaultAPIReturn = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, defaultRetryButtonAction);

                if (!isHandleDefaultAPIReturn)
                {
                    APIAlertDialog.ShowWithYesNoButtonAction(code,
                        message,
                        retryButtonAction,
                        null);
                }
            }
        });
    }
}
