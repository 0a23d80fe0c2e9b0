/*
 * Fetches the current special stages and parses them into a StageSpecialData holding the reply's
 * timestamp, the diamond mine stages and the barbel tower stages. GetData sends only the default
 * form fields, runs the request as a coroutine on monoBehaviour and keeps the callback for the
 * response. On a success code, GetStageSpecialData walks the reply. Any exception along the way
 * becomes code 500 with null data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StageSpecialMethodData : MemberAPI_Method {
    public delegate void DataCallback(int code, string message, StageSpecialData stageSpecialData = null);
    public DataCallback callback { get; set; }

    public override string methodName {
        get { return "member.stage.special.data"; }
    }

    public void GetData(DataCallback callback) {
        this.callback = callback;

        WWWRequestForm form = new WWWRequestForm();
        // This call adds no fields of its own beyond the defaults.
        AddDefaultToServerRequestForm(form);

        WWWRequest request = new WWWRequest(monoBehaviour,
                                            methodServerUrl,
                                            form);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result) {
        StageSpecialData stageSpecialData = null;

        if (API_Code.CodeIsSuccess(code)) {
            try {
                stageSpecialData = GetStageSpecialData(result);
            }
            catch (Exception e) {
                code = 500;
                message = e.Message;
            }
        }

        callback(code, message, stageSpecialData);

    }

    public override void OnRequestDataFailed(int code, string message = null) {
        callback(code, message);
    }

    /// <summary>
    /// All three parts come from the top level of the reply: "timeStamp", "stageDiamondMines" and
    /// "stageBarbelTowers". The timestamp is parsed with DateTimeUtils.SafetyParse before the lists
    /// are built.
    /// </summary>
    public static StageSpecialData GetStageSpecialData(JSONObject jsonResult) {
        string timeStamp = jsonResult["timeStamp"].GetAsString(false);
        DateTime utcTime = DateTimeUtils.SafetyParse(timeStamp);

        var stageDiamondMineList = GetStageSpecialDiamondMineList(jsonResult);
        var stageBarbelTowerList = GetStageSpecialBarbelTowerList(jsonResult);

        var stageSpecialData = new StageSpecialData(utcTime, stageDiamondMineList, stageBarbelTowerList);
        return stageSpecialData;
    }

    /// <summary>
    /// Takes the whole reply, not the array: it looks up "stageDiamondMines" itself and converts
    /// the elements in order, so the list keeps the server's order.
    /// </summary>
    public static List<StageSpecialDiamondMine> GetStageSpecialDiamondMineList(JSONObject stageDiamondMinesJson) {
        var stageDiamondMineList = new List<StageSpecialDiamondMine>();

        List<JSONObject> jsonObjectList = stageDiamondMinesJson["stageDiamondMines"].GetJsonObjectList();
        jsonObjectList.ForEach(stageDiamondMineJson => {
            StageSpecialDiamondMine stageDiamondMine = GetStageSpecialDiamondMine(stageDiamondMineJson);
            stageDiamondMineList.Add(stageDiamondMine);
        });

        return stageDiamondMineList;
    }

    /// <summary>
    /// Like the diamond mine list, it expects the whole reply and reads "stageBarbelTowers" from
    /// it, keeping element order.
    /// </summary>
    public static List<StageSpecialBarbelTower> GetStageSpecialBarbelTowerList(JSONObject stageBarbelTowersJson) {
        var stageBarbelTowerList = new List<StageSpecialBarbelTower>();

        List<JSONObject> jsonObjectList = stageBarbelTowersJson["stageBarbelTowers"].GetJsonObjectList();
        jsonObjectList.ForEach(stageBarbelTowerJson => {
            StageSpecialBarbelTower stageBarbelTower = GetStageSpecialBarbelTower(stageBarbelTowerJson);
            stageBarbelTowerList.Add(stageBarbelTower);
        });

        return stageBarbelTowerList;
    }

    /// <summary>
    /// Sets the region and the fields that only diamond mines have, then
    /// AppendCommonStageSpecialData adds the fields both stage kinds share. Example:
    /// {"stageDiamondMineID":4,"diamondExp":20,"stepValue":5,...} gives a mine with ID 4,
    /// diamondExp 20 and stepValue 5.
    /// </summary>
    public static StageSpecialDiamondMine GetStageSpecialDiamondMine(JSONObject stageDiamondMineJson) {
        var stageDiamondMine = new StageSpecialDiamondMine {
            regionName = RegionName.DiamondMine,
            stageDiamondMineID = stageDiamondMineJson["stageDiamondMineID"].GetInteger(),
            diamondExp = stageDiamondMineJson["diamondExp"].GetInteger(),
            stepValue = stageDiamondMineJson["stepValue"].GetInteger()
        };

        StageDataParserHelper.AppendCommonStageSpecialData(stageDiamondMine, stageDiamondMineJson);

        return stageDiamondMine;
    }

    /// <summary>
    /// A barbel tower has only its ID and region of its own; the shared helper fills everything
    /// else.
    /// </summary>
    public static StageSpecialBarbelTower GetStageSpecialBarbelTower(JSONObject stageBarbelTowerJson) {
        var stageBarbelTower = new StageSpecialBarbelTower {
            regionName = RegionName.BarbelTower,
            stageBarbelTowerID = stageBarbelTowerJson["stageBarbelTowerID"].GetInteger()
        };

        StageDataParserHelper.AppendCommonStageSpecialData(stageBarbelTower, stageBarbelTowerJson);

        return stageBarbelTower;
    }
}
