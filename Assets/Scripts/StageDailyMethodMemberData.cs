/*
 * Requests the member's daily-stage status from member.stage.daily.data and hands the outcome to a
 * callback supplied by the caller. GetData stores the callback and starts the request as a
 * coroutine on monoBehaviour. The success override parses the result through the static parsers,
 * which go from the whole response down to one entry. The failure override forwards the code and
 * message without data. The callback is held on the instance, so a second GetData before the first
 * reply replaces the target for both replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class StageDailyMethodMemberData : MemberAPI_Method
{
    public delegate void DataCallback(int code, string message, MemberStageDailyData memberStageDailyData = null);
    public DataCallback callback { get; set; }

    public override string methodName
    {
        get { return "member.stage.daily.data"; }
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        MemberStageDailyData memberStageDailyData = null;
        if (API_Code.CodeIsSuccess(code))
        {
            try
            {
                memberStageDailyData = GetMemberStageDailyData(result);
            }
            catch (Exception exception)
            {
                // A parse exception turns the server's success into code 500 carrying the
                // exception text, and the data stays null.
                code = 500;
                message = exception.Message;
            }
        }

        callback(code, message, memberStageDailyData);
    }

    public override void OnRequestDataFailed(int code, string message = null)
    {
        callback(code, message);
    }

    public void GetData(DataCallback callback)
    {
        this.callback = callback;

        WWWRequestForm requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        WWWRequest request = new WWWRequest(monoBehaviour, methodServerUrl, requestForm);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public static MemberStageDailyData GetMemberStageDailyData(JSONObject resultJson)
    {
        string responseTimeString = resultJson["timeStamp"].GetString(false);
        DateTime responseDateTime = DateTimeUtils.SafetyParse(responseTimeString);
        List<MemberStageDaily> memberStageDailyList = GetMemberStageDailyList(resultJson["memberStageDailys"]);
        MemberStageDailyData memberStageDailyData = new MemberStageDailyData(responseDateTime, memberStageDailyList);
        return memberStageDailyData;
    }

    public static List<MemberStageDaily> GetMemberStageDailyList(JSONObject memberStageDailysJson)
    {
        // Select keeps the array order, so entries appear as the server listed them; an empty
        // array gives an empty list.
        List<MemberStageDaily> memberStageDailyList = memberStageDailysJson.GetJsonObjectList().
            Select((JSONObject memberStageDailyJson) => GetMemberStageDaily(memberStageDailyJson)).ToList();
        return memberStageDailyList;
    }

    public static MemberStageDaily GetMemberStageDaily(JSONObject memberStageDailyJson)
    {
        int stageDailyID = memberStageDailyJson["stageDailyID"].GetInteger();
        bool isPlayed = memberStageDailyJson["isPlayed"].GetAsBool();
        MemberStageDaily memberStageDaily = new MemberStageDaily(stageDailyID, isPlayed);
        return memberStageDaily;
    }
}
