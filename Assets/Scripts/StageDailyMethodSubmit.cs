/*
 * Submits the result of a daily stage by sending stageDailyID and coin, on top of the default
 * fields, to member.stage.daily.submit, and reports through a stored callback. A successful reply
 * is filled into a new StageDailySubmitData by the shared StageSubmitParserHelper. Parse
 * exceptions are reported as code 500 with the exception text, and failed requests forward the
 * code without data.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class StageDailyMethodSubmit : MemberAPI_Method
{
	//API 準備埋的 code
	public class Code : API_Code 
    {
        public const int INVALID_STAGE_DAILY_ID = 300;/// <summary>不存在該每日副本</summary>
        public const int NOT_FOUND_COIN = 301;/// <summary>收受錢小於100</summary>

        public static bool CodeIsInvalidStageDailyID(int code)
        {
            return code == INVALID_STAGE_DAILY_ID;
        }

        public static bool CodeIsNotFoundCoint(int code)
        {
            return code == NOT_FOUND_COIN;
        }
    }

    public delegate void DataCallback(int code, string message, StageDailySubmitData stageDailySubmitData = null);
    public DataCallback callback { get; set; }

	public override string methodName
	{
        get { return "member.stage.daily.submit";}
	}

    /// <summary>
    /// Both fields that Submit adds, stageDailyID and coin, get the per-key check after the base
    /// checks.
    /// </summary>
    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "stageDailyID");
        ValidateServerRequestFormByKey(serverRequestForm, "coin");
    }

    internal void Submit(StageDailySubmitRequest requestData, DataCallback callback)
    {
        this.callback = callback;

        WWWRequestForm requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        requestForm.AddField("stageDailyID", requestData.stageDailyID);
        requestForm.AddField("coin", requestData.coin);
        WWWRequest request = new WWWRequest(monoBehaviour, methodServerUrl, requestForm);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        StageDailySubmitData stageDailySubmitData = null;
        if(API_Code.CodeIsSuccess(code))
        {
            try
            {
                // The object is created before parsing, so if the helper throws, it is still
                // passed on alongside code 500, possibly partly filled; a non-null result alone
                // does not mean success.
                stageDailySubmitData = new StageDailySubmitData();
                StageSubmitParserHelper.ParserToSetBaseStageSubmitData(stageDailySubmitData, result);
            }
            catch(Exception exception)
            {
                code = 500;
                message = exception.Message; 
            }
        }
        callback(code, message, stageDailySubmitData);
    }

    public override void OnRequestDataFailed(int code, string message = null)
    {
        callback(code, message);
    }
}
