/*
 * Starts a general stage by posting stageGeneralID and memberFriendID to member.stage.start, then
 * reports to a stored callback. GetStageStartData and its three readers build the StageStartData
 * from timeStamp, member and items. They are public and static, and StageDailyMethodStart reuses
 * GetStageStartData for daily stages. StageMethodStartTutorial changes only the method name.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class StageMethodStart : MemberAPI_Method
{
	//API 準備埋的 code
	public class Code : API_Code 
    {
        public const int INVALID_STAGE_GENERAL_ID = 300;/// 不存在該副本
        public const int NOT_ENOUGH_ENERGY = 301;/// 不通過 - 體力不足
        public const int ALREADY_HELP = 303;
        public static bool CodeIsInvalidStageGeneralID(int code)
        {
            return code == INVALID_STAGE_GENERAL_ID;
        }

        public static bool CodeIsNotEnoughEnergy(int code)
        {
            return code == NOT_ENOUGH_ENERGY;
        }
    }

    public delegate void DataCallback(int code, string message, StageStartData stageStartData = null);
    public DataCallback callback { get; set; }

	public override string methodName
	{
        get { return "member.stage.start"; }
	}

    public void Start(StageStartRequest requestData, DataCallback callback)
    {
        this.callback = callback;

        WWWRequestForm requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        requestForm.AddField("stageGeneralID", requestData.stageGeneralID);
        // memberFriendID is sent, but only stageGeneralID is validated below.
        requestForm.AddField("memberFriendID", requestData.memberFriendID);
        WWWRequest request = new WWWRequest(monoBehaviour, methodServerUrl, requestForm);

        monoBehaviour.StartCoroutine(RequestData(request));
    }
		    
    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		// Unlike the other request classes here, a non-success code is forwarded without passing
		// the data argument; the delegate defaults it to null, so callers see the same result.
		if (API_Code.CodeIsSuccess(code))
		{
            StageStartData stageStartData = null;
			try
			{
                stageStartData = GetStageStartData(result);
			}
			catch(Exception exception)
			{
				code = 500;
				message = exception.Message;
			}

            callback(code, message, stageStartData);
		}
		else
		{
			callback(code, message);
		}

	}

    public static StageStartData GetStageStartData(JSONObject result)
    {
        DateTime timeStamp = GetTimeStamp(result);
        PlayerEnergy playerEnergy = GetPlayerEnergy(result);
        List<int> itemIDs = GetItemIDs(result);
        return new StageStartData(timeStamp, playerEnergy, itemIDs);
    }

    public override void OnRequestDataFailed(int code, string message = null)
    {
        callback(code, message); 
    }

    public static DateTime GetTimeStamp(JSONObject jsonResult)
    {
        // GetTimeStamp and GetPlayerEnergy only rethrow, so their errors reach whoever called
        // GetStageStartData, such as the try blocks in both start methods.
        try
        {
            string timeStamp = jsonResult["timeStamp"].GetAsString(true);
            DateTime responseTime = DateTimeUtils.SafetyParse(timeStamp);
            return responseTime;
        }
        catch (Exception exception)
        {
            throw exception;
        }
    }

    public static PlayerEnergy GetPlayerEnergy(JSONObject jsonResult)
    {
        try
        {
            PlayerEnergy playerEnergy = PlayerEnergyDataParser.GetPlayerEnergy(jsonResult["member"]);
            return playerEnergy;
        }
        catch (Exception exception)
        {
            throw exception;
        }
    }

    public static List<int> GetItemIDs(JSONObject jsonResult)
    {
        List<int> itemIDList = new List<int>();
        // Each entry of items is a bare number, not an object, so GetAsInteger is called on the
        // element itself; order is kept.
        List<JSONObject> jsonRewardsList = jsonResult["items"].GetJsonObjectList();
        jsonRewardsList.ForEach((JSONObject jsonReward) =>
        {
            int itemID = jsonReward.GetAsInteger();
            itemIDList.Add(itemID);
        });
        return itemIDList;
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "stageGeneralID");
    }
}

public class StageMethodStartTutorial : StageMethodStart
{
	/// <summary>
	/// Appends .tutorial to the inherited name, giving member.stage.start.tutorial; the form,
	/// validation and parsing are all inherited unchanged.
	/// </summary>
	public override string methodName
	{
		get { return base.methodName + ".tutorial"; }
	}
}
