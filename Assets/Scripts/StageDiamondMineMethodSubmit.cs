/*
 * Submits a diamond mine stage result with the coin and diamonds earned and returns the parsed
 * member state through one callback. Submit stores the callback and posts the three fields with
 * the defaults as a coroutine on monoBehaviour. A success reply is turned into
 * StageSpecialSubmitData by the shared parser helper, and failures pass through unchanged.
 */
using UnityEngine;

public class StageDiamondMineMethodSubmit : MemberAPI_Method {
    public delegate void DataCallback(int code, string message, StageSpecialSubmitData stageSpecialSubmitData = null);
    public DataCallback callback { get; set; }

    public override string methodName {
        get { return "member.stage.diamondmine.submit"; }
    }

    public void Submit(StageDiamondMineSubmitRequest requestData, DataCallback callback) {
        this.callback = callback;

        WWWRequestForm form = new WWWRequestForm();
        AddDefaultToServerRequestForm(form);
        form.AddField("stageDiamondMineID", requestData.stageDiamondMineID);
        form.AddField("coin", requestData.coin);
        // diamond is the only field this request adds beyond the barbel tower submit, and it is
        // sent as given, with no range check here.
        form.AddField("diamond", requestData.diamond);

        WWWRequest request = new WWWRequest(monoBehaviour,
                                            methodServerUrl,
                                            form);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result) {
        StageSpecialSubmitData stageSpecialSubmitData = null;

        if (API_Code.CodeIsSuccess(code)) {
            try {
                stageSpecialSubmitData = StageSubmitParserHelper.GetStageSpecialSubmitData(result);
            } catch (System.Exception e) {
                // The exception is reduced to its message; the caller sees code 500 and null data
                // instead of a partly filled result.
                code = 500;
                message = e.Message;
            }
        }

        callback(code, message, stageSpecialSubmitData);
    }

    public override void OnRequestDataFailed(int code, string message = null) {
        callback(code, message);
    }

    /// <summary>
    /// Base checks run first, then one check per key that Submit adds; keep this list matched to
    /// the form fields.
    /// </summary>
    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm) {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "stageDiamondMineID");
        ValidateServerRequestFormByKey(serverRequestForm, "coin");
        ValidateServerRequestFormByKey(serverRequestForm, "diamond");
    }

    public class Code : API_Code {
        public const int INVALID_STAGE_DIAMOND_MINE_ID = 300;
        public const int NOT_FOUND_COIN = 301;
        /// <summary>
        /// Pairs with the diamond field that only this submit sends.
        /// </summary>
        public const int NOT_FOUND_DIAMOND = 302;

        public static bool CodeIsInvalidStageDiamondMineID(int code) {
            return code == INVALID_STAGE_DIAMOND_MINE_ID;
        }

        public static bool CodeIsNotFoundCoin(int code) {
            return code == NOT_FOUND_COIN;
        }

        public static bool CodeIsNotFoundDiamond(int code) {
            return code == NOT_FOUND_DIAMOND;
        }
    }
}
