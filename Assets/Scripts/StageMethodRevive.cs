/*
 * Asks member.stage.revive to revive the player in the given round and reports the result through
 * a stored callback. It sends the round and a 1 or 0 flag for isVungleFreeRevive. A successful
 * reply yields the player's diamond count from member plus the unlocked achievements, both parsed
 * from the same response. Validation checks only round; the revive flag is sent but not validated.
 */
using System;

public class StageMethodRevive : MemberAPI_Method
{
    //API 準備埋的 code，目前都還沒有
    public class Code : API_Code
    {
        public const int NOT_INVALID_ROUND = 300;/// 輪次無效,不是本輪次
        public const int NOT_ENOUGH_DIAMOND = 301;/// 不通過 - 鑽石不足

        public static bool CodeIsInvalidRound(int code)
        {
            return code == NOT_INVALID_ROUND;
        }

        public static bool CodeIsNotEnoughDiamond(int code)
        {
            return code == NOT_ENOUGH_DIAMOND;
        }
    }

    public delegate void ReviveCallback(int code, string message, StageReviveData ReviveData = null);
    public ReviveCallback callback { get; set; }

    public override string methodName
    {
        get { return "member.stage.revive"; }
    }

    public void Revive(StageReviveRequest requestData, ReviveCallback callback)
    {
        this.callback = callback;

        WWWRequestForm requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        requestForm.AddField("round", requestData.round);
        // The bool is sent as an integer, true as 1 and false as 0.
        requestForm.AddField("isVungleFreeRevive", requestData.isVungleFreeRevive ? 1 : 0);
        WWWRequest request = new WWWRequest(monoBehaviour, methodServerUrl, requestForm);

        monoBehaviour.StartCoroutine(RequestData(request));
    }

	public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
	{
		base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "round");
	}

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {

        StageReviveData stageReviveData = null;
        if (API_Helper.CodeIsSuccess(code))
        {
            try
            {
                stageReviveData = GetStageReviveData(result);
            }
            catch (Exception exception)
            {
                // Parse failures, including those rethrown from GetStageReviveData, become code
                // 500 with null data.
                code = 500;
                message = exception.Message;
            }
        }

        callback(code, message, stageReviveData);
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message);
    }

    public static StageReviveData GetStageReviveData(JSONObject result)
    {

        // The catch only rethrows, so exceptions from reading member or unlockedAchievements still
        // reach the caller. Because it uses throw exception, the rethrown error's stack trace
        // starts here.
        try
        {
            JSONObject memberJson = result["member"];
            StageReviveData stageReviveData = new StageReviveData
            {
                playerDiamond = memberJson["diamond"].GetAsInteger(),
                unlockedAchievements = UnlockedAchievementsParser.GetUnlockedAchievements(result["unlockedAchievements"]),
            };
            return stageReviveData;
        }
        catch (Exception exception)
        {
            throw exception;
        }
    }
}
