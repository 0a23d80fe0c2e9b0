/*
 * Submits a normal stage result with its star count and coin, and builds a StageGeneralSubmitData
 * from the reply. Unlike the special-stage submits, it parses the reply itself. It first reads the
 * member's stage progress, then fills the shared base fields through StageSubmitParserHelper.
 * Submit needs monoBehaviour set, and a tutorial subclass reuses all of this under a different
 * method name.
 */
using UnityEngine;

public class StageGeneralMethodSubmit : MemberAPI_Method {
    public delegate void DataCallback(int code, string message, StageGeneralSubmitData stageGeneralSubmitData = null);
    public DataCallback callback { get; set; }

    /// <summary>
    /// StageGeneralMethodSubmitTutorial overrides this with a suffix, so both send the same fields
    /// to different server methods.
    /// </summary>
    public override string methodName {
        get { return "member.stage.submit"; }
    }

    public void Submit(StageGeneralSubmitRequest requestData, DataCallback callback) {
        this.callback = callback;

        WWWRequestForm form = new WWWRequestForm();
        AddDefaultToServerRequestForm(form);
        form.AddField("stageGeneralID", requestData.stageGeneralID);
        form.AddField("star", requestData.star);
        form.AddField("coin", requestData.coin);

        WWWRequest request = new WWWRequest(monoBehaviour,
                                            methodServerUrl,
                                            form);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result) {
        StageGeneralSubmitData stageGeneralSubmitData = null;

        // A success code leads to parsing; any other code is handed to the callback with null
        // data.
        if (API_Code.CodeIsSuccess(code)) {
            try {
                stageGeneralSubmitData = GetStageGeneralSubmitData(result);
            }
            catch (System.Exception e) {
                code = 500;
                message = e.Message;
            }
        }

        callback(code, message, stageGeneralSubmitData);
    }

    public override void OnRequestDataFailed(int code, string message = null) {
        callback(code, message);
    }

    /// <summary>
    /// Public and static, so a reply can be parsed without a method instance. playerStages is fixed
    /// in the constructor and the base fields are set afterwards, so the object is complete only
    /// when this method returns.
    /// </summary>
    public static StageGeneralSubmitData GetStageGeneralSubmitData(JSONObject resultJson) {
        PlayerStages playerStages = MemberMethodDataParser.GetPlayerStages(resultJson["member"]);

        var stageGeneralSubmitData = new StageGeneralSubmitData(playerStages);
        StageSubmitParserHelper.ParserToSetBaseStageSubmitData(stageGeneralSubmitData, resultJson);

        return stageGeneralSubmitData;
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm) {
        base.ValidateServerRequestForm(serverRequestForm);

        // Matches the three fields Submit adds.
        ValidateServerRequestFormByKey(serverRequestForm, "stageGeneralID");
        ValidateServerRequestFormByKey(serverRequestForm, "star");
        ValidateServerRequestFormByKey(serverRequestForm, "coin");
    }

    public class Code : API_Code {
        /// <summary>
        /// Here 300 means an invalid general stage ID, unlike 300 in the special-stage Code
        /// classes.
        /// </summary>
        public const int INVALID_STAGE_GENERAL_ID = 300;

        /// <summary>
        /// 驗證傳入的code是否是err300 Invalid Stage General ID
        /// </summary>
        /// <param name="code"></param>
        /// <returns>true = code is err300 Invalid Stage General ID</returns>
        public static bool CodeIsInvalidStageGeneralID(int code) {
            return code == INVALID_STAGE_GENERAL_ID;
        }
    }
}
