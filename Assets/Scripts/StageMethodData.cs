/*
 * Fetches the stage table from stage.data and turns it into StageData for a stored callback. The
 * reply holds two region maps, key "0" for the PvE list and key "1" for the PvP list. Each map's
 * keys are region numbers, and each region carries its general stages. Every stage gets both its
 * own fields and the common stage fields from StageDataParserHelper. Parse exceptions become code
 * 500 with null data, and failed requests forward the code without data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class StageMethodData : DataAPI_Method
{
	//API 準備埋的 code
	public class Code : API_Code 
    { 
        public const int EMPTY_LIST_CODE = 400;
    }

    public delegate void DataCallback(int code, string message, StageData stageData = null);
    public DataCallback callback { get; set; }

	public override string methodName
	{
		get{return "stage.data";}
	}

    protected override string fileName
    {
        get { return "Stage"; }
    }

    public void GetData(DataCallback callback)
    {
        this.callback = callback;

        WWWRequestForm requestForm = new WWWRequestForm();

        AddDefaultToServerRequestForm(requestForm);
        WWWRequest request = new WWWRequest(monoBehaviour, methodServerUrl, requestForm);
        monoBehaviour.StartCoroutine(RequestData(request));
    }
    
    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        StageData stageData = null;

        if(API_Helper.CodeIsSuccess(code))
        {
            try
            {
                stageData=GetStageData(result);
            }
            catch (Exception exception)
            {
                code = 500;
                message = exception.Message;
            }
        }

        callback(code, message, stageData);
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message);
    }

    public static StageData GetStageData(JSONObject resultJson)
    {
        List<RegionGeneral> pveRegionList = GetRegionList(resultJson["0"]);
        List<RegionGeneral> pvpRegionList = GetRegionList(resultJson["1"]);

        StageData stageData = new StageData(pveRegionList, pvpRegionList);
        return stageData;
    }

    public static List<RegionGeneral> GetRegionList(JSONObject regionJson)
    {
        List<RegionGeneral> regionList = new List<RegionGeneral>();
        // Each key is a region number as a string: Convert.ToInt32 turns "2" into 2 before
        // ConvertToEnum picks the RegionName. A non-numeric key throws FormatException, which on
        // the GetData path becomes code 500. Regions are listed in the order of keys.
        List<string> keys = regionJson.keys;
        foreach (string key in keys)
        {
            JSONObject gemTypeJson = regionJson[key.ToString()];
            RegionName regionName = EnumUtil.ConvertToEnum<RegionName>(Convert.ToInt32(key));
            RegionGeneral region = GetRegion(gemTypeJson, regionName);
            regionList.Add(region);
        }
        return regionList;
    }


    /// <summary>
    /// The region number comes from the map key, not from the region object, and is passed down so
    /// that every stage in the region records it.
    /// </summary>
    public static RegionGeneral GetRegion(JSONObject regionJson, RegionName regionName)
    {
        string name = regionJson["name"].GetString();
        int requireStageGeneralID = regionJson["requireStageGeneralID"].GetInteger();
        List<StageGeneral> stageGeneralList = GetStageGeneralList(regionJson, regionName);
        RegionGeneral region = new RegionGeneral
        {
            regionName = regionName,
            name = name,
            requireStageGeneralID = requireStageGeneralID,
            stageGeneralList = stageGeneralList
        };
        return region;
    }

    public static List<StageGeneral> GetStageGeneralList(JSONObject stagesJson, RegionName regionName)
    {
        // Stages keep the order of the stageGenerals array, and an empty array gives an empty
        // list.
        return stagesJson["stageGenerals"].GetJsonObjectList().
            Select((JSONObject stageJson) => GetStageGeneral(stageJson, regionName)).
            ToList();
    }

    public static StageGeneral GetStageGeneral(JSONObject stageJson, RegionName regionName)
    {
        int id = stageJson["id"].GetInteger();
        int requireStageGeneralID = stageJson["requireStageGeneralID"].GetInteger();
        // Direction is read as a character and handed to ConvertToEnum, while the stage type is
        // read as an integer.
        StageGeneral.StageDirection direction = EnumUtil.ConvertToEnum<StageGeneral.StageDirection>(stageJson["direction"].GetChar());
        StageGeneral.StageGeneralType stageGeneralType = EnumUtil.ConvertToEnum<StageGeneral.StageGeneralType>(stageJson["stageGeneralType"].GetInteger());
        int level = stageJson["level"].GetAsInteger();

        StageGeneral stageGeneral = new StageGeneral
        {
            id = id,
            regionName = regionName,
            level = level,
            requireStageGeneralID = requireStageGeneralID,
            direction = direction,
            stageGeneralType = stageGeneralType
        };
        // The same stage object also holds name, energy, exp, stageMonsters and items, which
        // AppendCommonStageData reads after the general fields are set.
        StageDataParserHelper.AppendCommonStageData(stageGeneral, stageJson);
        return stageGeneral;
    }
}
