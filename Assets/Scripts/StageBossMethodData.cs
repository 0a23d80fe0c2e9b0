/*
 * Fetches the member's special boss stages and parses them into StageBossData together with a
 * timestamp. GetData sends only the default form fields and starts the request coroutine. The
 * success override always passes a third argument, which is null when the code was not a success
 * or when parsing threw and the code became 500. Each boss gets the BossNest region, its ID and HP
 * values, and then the fields shared by all special stages.
 */
using System;
using System.Collections.Generic;

public class StageBossMethodData : MemberAPI_Method
{
    public DataCallback callback { get; set; }
    public override string methodName
    {
        get { return "member.stage.boss.data"; }
    }

    public delegate void DataCallback(int code, string message,
        StageBossData stageBossData = null);

    public void GetData(StageBossMethodData.DataCallback callback)
    {
        this.callback = callback;
        var requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        var request = new WWWRequest(monoBehaviour, methodServerUrl,
            requestForm);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void OnRequestDataSuccess(int code, string message,
        JSONObject result)
    {
        // Declared outside the success check so that every path reaches the single callback below.
        StageBossData stageBossData = null;
        if (API_Code.CodeIsSuccess(code))
        {
            try 
            {
                stageBossData = GetStageBossData(result);
            } 
            catch (Exception e) 
            {
                code = 500;
                message = e.Message;
            }
        }
        callback(code, message, stageBossData);
    }

    public override void OnRequestDataFailed(int code, string message = null)
    {
        callback(code, message);
    }

    public static StageBossData GetStageBossData(JSONObject jsonResult)
    {
        var timeStampString = jsonResult["timeStamp"].GetAsString(false);
        var timeStamp = DateTimeUtils.SafetyParse(timeStampString);
        var stageSpecialBossList = GetStageSpecialBossList(jsonResult);
        var stageBossData = new StageBossData(timeStamp, stageSpecialBossList);
        return stageBossData;
    }

    /// <summary>
    /// Reads the stageBosses array from the top-level result and keeps its order; one bad entry
    /// throws and discards the whole list.
    /// </summary>
    public static List<StageSpecialBoss> GetStageSpecialBossList(
        JSONObject stageBossesJson)
    {
        var stageBossList = new List<StageSpecialBoss>();
        var stageBossJsonList = stageBossesJson["stageBosses"]
            .GetJsonObjectList();
        stageBossJsonList.ForEach(delegate(JSONObject stageBossJson) 
        {
            var stageBoss = GetStageSpecialBoss(stageBossJson);
            stageBossList.Add(stageBoss);
        });
        return stageBossList;
    }

    public static StageSpecialBoss GetStageSpecialBoss(
        JSONObject stageBossJson)
    {
        // regionName is fixed to BossNest rather than read from the JSON.
        var stageBoss = new StageSpecialBoss
        {
            regionName     = RegionName.BossNest,
            stageBossID    = stageBossJson["stageBossID"].GetInteger(),
            maxHp          = stageBossJson["maxHp"].GetInteger(),
            remainHp       = stageBossJson["remainHp"].GetInteger()
        };
        // The shared special-stage fields are appended after the boss-specific fields are set.
        StageDataParserHelper.AppendCommonStageSpecialData(
            stageBoss, stageBossJson);
        return stageBoss;
    }
}
