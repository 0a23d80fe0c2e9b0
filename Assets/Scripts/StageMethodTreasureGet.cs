/*
 * Requests a stage bonus treasure, optionally boosted, and parses the member's diamond total, the
 * treasure ID and any unlocked achievements from the reply. TreasureGet stores the callback and
 * posts stageBonusID and treasureBoost as a coroutine on monoBehaviour. A success code leads to
 * GetStageTreasureGetData. A parse exception is logged with its stack trace and turned into code
 * 500, and any other code goes to the callback without data.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class StageMethodTreasureGet : MemberAPI_Method {
    public delegate void TreasureGetCallback(int code, string message, StageTreasureGetData treasureGetData = null);
    public TreasureGetCallback callback { get; set; }

    public override string methodName {
        get { return "member.stage.treasure.get"; }
    }

    public void TreasureGet(StageTreasureGetRequest requestData, TreasureGetCallback callback) {
        // The callback is stored before the request starts so that the response overrides can
        // reach it.
        this.callback = callback;
        WWWRequestForm form = new WWWRequestForm();
        AddDefaultToServerRequestForm(form);
        form.AddField("stageBonusID", requestData.stageBonusID);
        // treasureBoost is sent as the request holds it; Code lists the replies about it, such as
        // 301 when it is not found and 302 when diamonds are short.
        form.AddField("treasureBoost", requestData.treasureBoost);

        WWWRequest request = new WWWRequest(monoBehaviour,
                                            methodServerUrl,
                                            form);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm) {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "stageBonusID");
        ValidateServerRequestFormByKey(serverRequestForm, "treasureBoost");
    }

    public class Code : API_Code {
        public const int INVALID_STAGE_BONUS_ID = 300;
        public const int NOT_FOUND_TREASURE_BOOST = 301;
        public const int NOT_ENOUGH_DIAMOND = 302;

        /// <summary>
        /// These checks are instance methods, so calling them needs a Code object.
        /// </summary>
        public bool isInvalidStageBonusID(int code) {
            return code == INVALID_STAGE_BONUS_ID;
        }

        public bool isNotFoundTreasureBoost(int code) {
            return code == NOT_FOUND_TREASURE_BOOST;
        }

        public bool isNotEnoughDiamond(int code) {
            return code == NOT_ENOUGH_DIAMOND;
        }
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result) {
        if (API_Helper.CodeIsSuccess(code)) {
            StageTreasureGetData treasureGetData = null;
            try {
                treasureGetData = GetStageTreasureGetData(result);
            }
            catch (Exception e) {
                // The stack trace goes to the Unity console before the exception is reduced to its
                // message for the callback.
                Debug.Log(" Error" + e.StackTrace);
                code = 500;
                message = e.Message;
            }

            callback(code, message, treasureGetData);
        }
        else {
            callback(code, message);
        }
    }

    public override void OnRequestDataFailed(int code, string message) {
        callback(code, message);
    }

    /// <summary>
    /// diamond is read from the member object, while the treasure ID and achievements come from the
    /// top level of the reply. Example: {"member":{"diamond":40},"stageBonusTreasureID":3,...}
    /// yields diamond 40 and treasure ID 3.
    /// </summary>
    public static StageTreasureGetData GetStageTreasureGetData(JSONObject result) {
        JSONObject memberData = result["member"];
        int diamond = memberData["diamond"].GetAsInteger();
        int stageBonusTreasureID = result["stageBonusTreasureID"].GetInteger();
        UnlockedAchievements unlockedAchievements = UnlockedAchievementsParser.GetUnlockedAchievements(result["unlockedAchievements"]);
        var stageTreasureGetData = new StageTreasureGetData(diamond, stageBonusTreasureID, unlockedAchievements);
        return stageTreasureGetData;
    }
}
