/*
 * Starts a special stage event on the server and returns the same StageStartData shape used for
 * normal stages. Start stores the callback, posts stageSpecialID and stageEventID with the default
 * fields, and runs the request as a coroutine on monoBehaviour. A success reply is parsed by
 * StageMethodStart.GetStageStartData. A parse exception becomes code 500 with null data, and other
 * codes pass through unchanged.
 */
using UnityEngine;

public class StageSpecialMethodStart : MemberAPI_Method {
    public delegate void DataCallback(int code, string message, StageStartData stageStartData = null);
    public DataCallback callback { get; set; }

    public override string methodName {
        get { return "member.stage.special.start"; }
    }

    /// <summary>
    /// Sends the same two IDs as a refresh; only the method name tells the server which action to
    /// take.
    /// </summary>
    public void Start(StageSpecialStartRequest requestData, DataCallback callback) {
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
        StageStartData ss = null;

        if (API_Code.CodeIsSuccess(code)) {
            try {
                // Reuses the normal-stage parser, so a change to the reply shape it expects
                // affects both normal and special starts.
                ss = StageMethodStart.GetStageStartData(result);
            }
            catch (System.Exception e) {
                code = 500;
                message = e.Message;
            }
        }

        callback(code, message, ss);
    }

    public override void OnRequestDataFailed(int code, string message = null) {
        callback(code, message);
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm) {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "stageSpecialID");
        ValidateServerRequestFormByKey(serverRequestForm, "stageEventID");
    }

    /// <summary>
    /// Here 301 is an invalid event ID and 302 an expired stage, whereas refresh uses 301 for an
    /// expired stage and 302 for missing coin.
    /// </summary>
    public class Code : API_Code {
        public const int INVALID_STAGE_SPECIAL_ID = 300;
        public const int INVALID_STAGE_EVENT_ID = 301;
        public const int EXPIRED_STAGE = 302;
        public const int NOT_HAVE_ROUND_TO_PLAY = 303;
        public const int NOT_ENOUGH_ENERGY = 304;

        public static bool CodeIsInvalidStageSpecialID(int code) {
            return code == INVALID_STAGE_SPECIAL_ID;
        }

        public static bool CodeIsInvalidStageEventID(int code) {
            return code == INVALID_STAGE_EVENT_ID;
        }

        public static bool CodeIsExpiredStage(int code) {
            return code == EXPIRED_STAGE;
        }

        public static bool CodeIsNotHaveRoundToPlay(int code) {
            return code == NOT_HAVE_ROUND_TO_PLAY;
        }

        public static bool CodeIsNotEnoughEnergy(int code) {
            return code == NOT_ENOUGH_ENERGY;
        }
    }
}
