/*
 * Starts a daily stage by posting the default fields plus stageDailyID to
 * member.stage.daily.start, then reports to a stored callback. The reply is parsed with
 * StageMethodStart.GetStageStartData. A daily start therefore yields the same StageStartData, read
 * from the same timeStamp, member and items keys, as a general stage start. Parse exceptions
 * become code 500 with no data, and failed requests forward the code without data.
 */
using System;

public class StageDailyMethodStart : MemberAPI_Method
{
    //API 準備埋的 code，目前都還沒有
    public class Code : API_Code
    {
        /// <summary>
        /// Each helper below compares a reply code with its one constant by plain equality.
        /// </summary>
        public const int INVALID_STAGE_DAILY_ID = 300;/// <summary>不存在該每日副本</summary>
        public const int EXPIRED_STAGE = 301;/// <summary>開戰時間已到 (該日已過了不能打)</summary>
        public const int HAVE_PLAY_IN_ROUND = 302;/// <summary>本輪已打過該每日副本</summary>
        public const int NOT_ENOUGH_ENERGY = 301;/// <summary>不通過 - 體力不足</summary>

        public static bool CodeIsInvalidStageDailyID(int code)
        {
            return code == INVALID_STAGE_DAILY_ID;
        }

        public static bool CodeIsExpiredStage(int code)
        {
            return code == EXPIRED_STAGE;
        }

        public static bool CodeIsHavePlayInRound(int code)
        {
            return code == HAVE_PLAY_IN_ROUND;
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
        get { return "member.stage.daily.start"; }
    }

    public void Start(StageDailyStartRequest requestData, DataCallback callback)
    {
        this.callback = callback;

        WWWRequestForm requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        requestForm.AddField("stageDailyID", requestData.stageDailyID);
        WWWRequest request = new WWWRequest(monoBehaviour, methodServerUrl, requestForm);

        monoBehaviour.StartCoroutine(RequestData(request));
    }

    /// <summary>
    /// Runs the base checks, then the per-key check for stageDailyID, the only field Start adds to
    /// the default form.
    /// </summary>
    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "stageDailyID");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{				
        StageStartData stageStartData = null;
		if (API_Code.CodeIsSuccess(code))
		{
			try
			{              
                stageStartData = StageMethodStart.GetStageStartData(result);
                
			}
			catch(Exception exception)
			{					
				// The server reported success but the reply could not be read, so the caller sees
				// code 500 and null data.
				code = 500;
				message = exception.Message;
			}
		}

        callback(code, message, stageStartData);        
    }

    public override void OnRequestDataFailed(int code, string message = null)
    {
        callback(code, message);
    }
}
