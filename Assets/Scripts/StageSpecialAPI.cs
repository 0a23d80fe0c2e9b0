/*
 * Offers one entry point per special-stage server call on a singleton MonoBehaviour. Most methods
 * build a new method object, point its monoBehaviour at this singleton so the request coroutine
 * runs here, and start it with the caller's callback. Because each call gets its own object, each
 * request keeps its own callback. Revive and treasure get are forwarded to StageAPI's singleton
 * instead of being built here.
 */
using UnityEngine;

public class StageSpecialAPI : MonoSingleton<StageSpecialAPI> {
    public void StageSpecialData(StageSpecialMethodData.DataCallback callback) {
        // monoBehaviour must be set before the call, because the request starts its coroutine on
        // it; Unity stops that coroutine if this object is destroyed or deactivated.
        StageSpecialMethodData method = new StageSpecialMethodData {
            monoBehaviour = this
        };
        method.GetData(callback);
    }

    public void StageBossData(StageBossMethodData.DataCallback callback) {
        StageBossMethodData method = new StageBossMethodData {
            monoBehaviour = this
        };
        method.GetData(callback);
    }

    public void StageSpecialStart(StageSpecialStartRequest requestData, StageSpecialMethodStart.DataCallback callback) {
        StageSpecialMethodStart method = new StageSpecialMethodStart {
            monoBehaviour = this
        };
        method.Start(requestData, callback);
    }

    public void StageSpecialRevive(StageReviveRequest requestData, StageMethodRevive.ReviveCallback callback) {
        // Handled entirely by StageAPI, so these requests follow its handling rather than this
        // class's.
        StageAPI.Instance.StageRevive(requestData, callback);
    }

    public void StageSpecialTreasureGet(StageTreasureGetRequest requestData, StageMethodTreasureGet.TreasureGetCallback callback) {
        StageAPI.Instance.StageTreasureGet(requestData, callback);
    }

    public void StageSpecialRefresh(StageSpecialRefreshRequest requestData, StageSpecialMethodRefresh.DataCallback callback) {
        StageSpecialMethodRefresh method = new StageSpecialMethodRefresh {
            monoBehaviour = this
        };
        method.Refresh(requestData, callback);
    }

    /// <summary>
    /// The three submit entry points follow the same pattern, differing only in request type,
    /// method class and callback type.
    /// </summary>
    public void StageDiamondMineSubmit(StageDiamondMineSubmitRequest requestData, StageDiamondMineMethodSubmit.DataCallback callback) {
        StageDiamondMineMethodSubmit method = new StageDiamondMineMethodSubmit {
            monoBehaviour = this
        };
        method.Submit(requestData, callback);
    }
    public void StageBarbelTowerSubmit(StageBarbelTowerSubmitRequest requestData, StageBarbelTowerMethodSubmit.DataCallback callback) {
        StageBarbelTowerMethodSubmit method = new StageBarbelTowerMethodSubmit {
            monoBehaviour = this
        };
        method.Submit(requestData, callback);
    }

    public void StageBossSubmit(StageBossSubmitRequest requestData, StageBossMethodSubmit.DataCallback callback) {
        StageBossMethodSubmit method = new StageBossMethodSubmit {
            monoBehaviour = this
        };
        method.Submit(requestData, callback);
    }
}
