/*
 * Singleton MonoBehaviour front for stage calls; it creates a new method object for each request
 * and hosts its coroutine. Start and general submit switch to their tutorial variants while the
 * player's tutorial is incomplete, while revive and treasure get use the regular methods.
 * DataCallback wraps the stage data fetch in an RSG promise that stores the normal-difficulty
 * region list in the stage model container and then resolves.
 */
using System;
using RSG;
using UnityEngine;

public class StageAPI : MonoSingleton<StageAPI>,
    IAPI_DataCallback
{
    /// <summary>
    /// A failing code rejects with a DataMethodException tagged with the stage data method name.
    /// The expert-difficulty list in the result is not stored by this promise.
    /// </summary>
    public IPromise DataCallback()
    {
        // This object is built only to read its name for error reports.
        var methodName = new StageMethodData().methodName;
        var promise = new Promise(
            delegate(Action resolve, Action<Exception> reject) {
                Data(delegate(int code, string message, 
                    StageData stageData) {
                    if (API_Code.CodeIsSuccess(code)) {
                        Main.StageManager.modelContainer.SetRegionListData(
                            stageData.normalDifficultyRegionList);
                        resolve();
                    } else {
                        reject(new DataMethodException(
                            methodName, code, message));
                    }
                });
            });
        return promise;
    }

    public void Data(StageMethodData.DataCallback callback)
    {
        new StageMethodData{monoBehaviour = this}.GetData(callback);
    }

    public void StageStart(StageStartRequest requestData,
        StageMethodStart.DataCallback callback)
    {
        (Main.GameManager.player.isTutorialComplete ? new StageMethodStart{monoBehaviour = this} : new StageMethodStartTutorial{monoBehaviour = this}).Start(requestData, callback);
    }

    public void StageRevive(StageReviveRequest requestData,
        StageMethodRevive.ReviveCallback callback)
    {
        // Revive has no tutorial variant in this dispatch.
        new StageMethodRevive{monoBehaviour = this}.Revive(requestData, 
            callback);
    }

    public void StageGeneralSubmit(StageGeneralSubmitRequest requestData,
        StageGeneralMethodSubmit.DataCallback callback)
    {
        (Main.GameManager.player.isTutorialComplete ? new StageGeneralMethodSubmit{monoBehaviour = this} : new StageGeneralMethodSubmitTutorial{monoBehaviour = this}).Submit(requestData,
            callback);
    }

    public void StageTreasureGet(StageTreasureGetRequest requestData,
        StageMethodTreasureGet.TreasureGetCallback callback)
    {
        new StageMethodTreasureGet{monoBehaviour = this}.TreasureGet(
            requestData, callback);
    }
}
