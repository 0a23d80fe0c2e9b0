/*
 * Fetches daily stage definitions and parses the stageDailys array into StageDailyData. On a
 * success code, each entry becomes a StageDaily with its region, weekday, and start and end times,
 * and then the common stage fields are appended. Any exception sets code 500 and leaves the data
 * null. Every path ends in one call to the stored callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class StageDailyMethodData : DataAPI_Method
{
    public DataCallback callback { get; set; }
    public override string methodName { get { return "stage.daily.data"; } }
    protected override string fileName { get { return "StageDaily"; } }

    public delegate void DataCallback(int code, string message,
        StageDailyData stageDailyData = null);

    public void GetData(DataCallback callback)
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
        // Declared up front so that failures and non-success codes still reach the single
        // callback, with null as the data.
        StageDailyData stageDailyData = null;
        if (API_Code.CodeIsSuccess(code))
        {
            try
            {
                var stageDailyList = GetStageDailyList(result["stageDailys"]);
                stageDailyData = new StageDailyData(stageDailyList);
            }
            catch (Exception e)
            {
                code = 500;
                message = e.Message;
            }
        }
        callback(code, message, stageDailyData);
    }

    public override void OnRequestDataFailed(int code, string message = null)
    {
        callback(code, message);
    }

    /// <summary>
    /// Select keeps the array order; one entry that fails to parse throws and discards the whole
    /// list.
    /// </summary>
    public static List<StageDaily> GetStageDailyList(JSONObject stageDailysJson)
    {
        return stageDailysJson.GetJsonObjectList().Select(
            delegate(JSONObject stageDailyJson) {
                return GetStageDaily(stageDailyJson);
            }).ToList();
    }

    public static StageDaily GetStageDaily(JSONObject stageDailyJson)
    {
        var stageDailyID = stageDailyJson["stageDailyID"].GetInteger();
        var regionID = stageDailyJson["region"].GetInteger();
        var regionName = EnumUtil.ConvertToEnum<RegionName>(regionID);
        var startTimeString = stageDailyJson["startTime"].GetString(false);
        // TimeSpan.Parse takes a string such as 10:30:00, which means 10 hours and 30 minutes. It
        // throws FormatException or OverflowException on anything else, and OnRequestDataSuccess
        // reports that as 500.
        var startTime = TimeSpan.Parse(startTimeString);
        var endTimeString = stageDailyJson["endTime"].GetString(false);
        var endTime = TimeSpan.Parse(endTimeString);
        var dayOfWeekString = stageDailyJson["dayOfWeek"].GetInteger();
        // The API day value goes through ConvertDayOfWeekApiToCSharp instead of a direct cast to
        // System.DayOfWeek.
        System.DayOfWeek dayOfWeek 
            = DateTimeUtils.ConvertDayOfWeekApiToCSharp(dayOfWeekString);
        var stageDaily = new StageDaily
        {
            stageDailyID       = stageDailyID,
            regionName         = regionName,
            startTime          = startTime,
            endTime            = endTime,
            dayOfWeek          = dayOfWeek
        };
        // The common stage fields are filled after the daily-specific fields.
        StageDataParserHelper.AppendCommonStageData(stageDaily, 
            stageDailyJson);
        return stageDaily;
    }
}
