/*
 * Asks the server to refresh a special stage event and reports the member's coin and diamond
 * totals and the rounds left. Refresh stores the callback, posts stageSpecialID and stageEventID
 * with the default fields, and runs the request on monoBehaviour. A success reply is read by
 * GetStageSpecialRefreshData, and a parse exception becomes code 500. Other codes reach the
 * callback without data, and the Code class lists the refusals, such as an expired stage or a
 * round limit already reached.
 */
using UnityEngine;

public class StageSpecialMethodRefresh : MemberAPI_Method {
    public delegate void DataCallback(int code, string message, StageSpecialRefreshData stageSpecialRefreshData = null);
    public DataCallback callback { get; set; }

    public override string methodName {
        get { return "member.stage.special.refresh"; }
    }

    public void Refresh(StageSpecialRefreshRequest requestData, DataCallback callback) {
        this.callback = callback;

        WWWRequestForm form = new WWWRequestForm();
        AddDefaultToServerRequestForm(form);
        form.AddField("stageSpecialID", requestData.stageSpecialID);
        form.AddField("stageEventID", requestData.stageEventID);

        WWWRequest request = new WWWRequest(monoBehaviour,
                                            methodServerUrl,
                                            form);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result) {
        // Only a success reply carries member data, so other codes skip parsing.
        if (API_Code.CodeIsSuccess(code)) {
            StageSpecialRefreshData stageSpecialRefreshData = null;

            try {
                // If any key read below throws, the remaining reads are skipped and the callback
                // gets code 500 with null data.
                stageSpecialRefreshData = GetStageSpecialRefreshData(result);
            }
            catch (System.Exception e) {
                code = 500;
                message = e.Message;
            }

            callback(code, message, stageSpecialRefreshData);
        }
        else {
            callback(code, message);
        }
    }

    public override void OnRequestDataFailed(int code, string message = null) {
        callback(code, message);
    }

    /// <summary>
    /// coin and diamond come from the member object, and remainRound from the top level. Example:
    /// {"member":{"coin":900,"diamond":12},"remainRound":2} gives coin 900, diamond 12 and 2 rounds
    /// left.
    /// </summary>
    public static StageSpecialRefreshData GetStageSpecialRefreshData(JSONObject result) {
        JSONObject memberData = result["member"];
        int coin = memberData["coin"].GetInteger();
        int diamond = memberData["diamond"].GetInteger();
        int remainRound = result["remainRound"].GetInteger();
        var stageSpecialRefreshData = new StageSpecialRefreshData(coin, diamond, remainRound);        return stageSpecialRefreshData;
    }

    /// <summary>
    /// Checks the same two keys that Refresh adds, after the base checks.
    /// </summary>
    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm) {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "stageSpecialID");
        ValidateServerRequestFormByKey(serverRequestForm, "stageEventID");
    }

    /// <summary>
    /// 300 to 304 are this endpoint's own codes; the start method gives some of the same numbers
    /// other meanings.
    /// </summary>
    public class Code : API_Code {
        public const int INVALID_STAGE_SPECIAL_ID = 300;
        public const int EXPIRED_STAGE = 301;
        public const int NOT_ENOUGH_COIN = 302;
        public const int NOT_ENOUGH_DIAMOND = 303;
        public const int ALREADY_MAX_ROUND = 304;

        public static bool CodeIsInvalidStageSpecialID(int code) {
            return code == INVALID_STAGE_SPECIAL_ID;
        }

        public static bool CodeIsExpiredStage(int code) {
            return code == EXPIRED_STAGE;
        }

        public static bool CodeIsEnoughCoin(int code) {
            return code == NOT_ENOUGH_COIN;
        }

        public static bool CodeIsEnoughDiamond(int code) {
            return code == NOT_ENOUGH_DIAMOND;
        }

        public static bool CodeIsAlready_Max_Round(int code) {
            return code == ALREADY_MAX_ROUND;
        }
    }
}
