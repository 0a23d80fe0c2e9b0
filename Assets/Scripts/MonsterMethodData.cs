/*
 * Requests monster definitions from the server and parses them into EnemyData objects, each with a
 * list of EnemyLevel entries carrying one EnemySkillData per level. GetData stores the caller's
 * callback and starts the request coroutine on the given MonoBehaviour. OnRequestDataSuccess or
 * OnRequestDataFailed then passes that callback a code and a message, plus the monster list when
 * parsing succeeds. The response must carry a non-empty "monsters" array and every monster a
 * non-empty "levels" array; otherwise the whole result is reported as an error.
 */
using System;
using System.Collections.Generic;

public class MonsterMethodData : DataAPI_Method
{
    public class Code : API_Code
    {
        public const int EMPTY_LIST = 400;
        public static bool CodeIsEmptyList(int code)
        {
            return code == EMPTY_LIST;
        }
    }

    public delegate void DataCallback(int code, string message, List<EnemyData> monstersData = null);
    public DataCallback callback { get; set; }

    public override string methodName { get { return "monster.data"; } }

    protected override string fileName
    {
        get
        {
            return "Monster";
        }
    }

    public void GetData(DataCallback callback)
    {
        // The callback has to be stored before the coroutine starts, because both result handlers
        // invoke this property.
        this.callback = callback;

        var requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        WWWRequest wwwRequest = new WWWRequest(monoBehaviour: monoBehaviour, url: methodServerUrl, requestForm: requestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest: wwwRequest));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        if (Code.CodeIsSuccess(code))
        {
            // The list stays null unless parsing completes. On an exception the code and message
            // are replaced, and the callback is still called once, with a null list.
            List<EnemyData> monstersList = null;
            try
            {
                ValidateHasMonsterList(result);
                monstersList = GetMonsterList(result);
            }
            catch (EmptyListException emptyEx)
            {
                // An empty monsters or levels array reports the exception's own code and message.
                // A missing key or any other failure becomes code 500.
                code = emptyEx.Code;
                message = emptyEx.Message;
            }
            catch (Exception ex)
            {
                code = 500;
                message = ex.Message;
            }
            
            callback(code, message, monstersList);
        }
        else
        {
            // On a non-success code the list argument takes its default of null.
            callback(code, message);
        }
    }

    /// <summary>
    /// Reads the monster's id, name, path and asset bundle index, converts element to ElementType,
    /// then parses each level entry in JSON order.
    /// </summary>
    private EnemyData GetMonster(JSONObject monsterJsonObject)
    {
        try
        {
            var id              = monsterJsonObject["id"].GetAsInteger();
            var name            = monsterJsonObject["name"].GetAsString(safetyParse: false);
            var path            = monsterJsonObject["path"].GetAsString(safetyParse: false);
            var assetBuncleIndex = monsterJsonObject["assetBundleIndex"].GetInteger();
            var element         = EnumUtil.ConvertToEnum<ElementType>(monsterJsonObject["element"].GetAsInteger());
            var monsterLevelList = new List<EnemyLevel>();

            var jsonMonsterLevelObjectList = monsterJsonObject["levels"].GetJsonObjectList();
            // A monster without levels aborts the whole response, because the EmptyListException
            // passes out of GetMonsterList to OnRequestDataSuccess.
            if(jsonMonsterLevelObjectList.Count < 1)
            {
                throw new EmptyListException(jsonKey: "monsterLevelObjectList");
            }

            jsonMonsterLevelObjectList.ForEach(monsterLevelObject =>
            {
                var monsterLevel = GetMonsterLevel(monsterLevelObject);
                monsterLevelList.Add(monsterLevel);
            });

            var monster = new EnemyData(
                id,
                name,
                path,
                assetBuncleIndex,
                element,
                monsterLevelList);

            return monster;
        }
        catch (FormatException formatEx)
        {
            throw formatEx;
        }
        catch(NullReferenceException nullEx)
        {
            throw nullEx;
        }
    }

    private EnemyLevel GetMonsterLevel(JSONObject monsterLevelObject)
    {
        try
        {
            int monsterLevel            = monsterLevelObject["level"].GetAsInteger();
            int hp                      = monsterLevelObject["hp"].GetAsInteger();
            int atk                     = monsterLevelObject["attack"].GetAsInteger();
            int criAtk                  = monsterLevelObject["criticalAttack"].GetAsInteger();
            int criRate                 = monsterLevelObject["criticalRate"].GetAsInteger();
            int attackTurn              = monsterLevelObject["attackTurn"].GetAsInteger();
            int skillTurn               = monsterLevelObject["skillTurn"].GetAsInteger();
            // JSON "attackTurnToSkill" fills fequencyTurn, while "attackTurn" and "skillTurn" fill
            // turnToAtk and turnToSkill.
            int attackTurnToUseSkill    = monsterLevelObject["attackTurnToSkill"].GetAsInteger();

            // Each level carries its own skill, read from the nested "skill" object of that level
            // entry.
            var enemySkill = GetMonsterSkill(monsterLevelJson: monsterLevelObject);
            var monster = new EnemyLevel
            {
                level           = monsterLevel,
                hp              = hp,
                atk             = atk,
                criticalAtk     = criAtk,
                criticalRate    = criRate,

                turnToAtk       = attackTurn,
                turnToSkill     = skillTurn,
                fequencyTurn    = attackTurnToUseSkill,

                enemySkill = enemySkill
            };

            return monster;
        }
        catch (FormatException formatEx)
        {
            throw formatEx;
        }
        catch (NullReferenceException nullEx)
        {
            throw nullEx;
        }
    }

    private EnemySkillData GetMonsterSkill(JSONObject monsterLevelJson)
    {
        try
        {
            var skillJsonObject = monsterLevelJson["skill"];
            // The type integer is cast straight to EnemySkillType, so the cast itself does no
            // range check.
            EnemySkillData enemySkillData = new EnemySkillData
            {
                type        = (EnemySkillType)skillJsonObject["type"].GetAsInteger(),
                value       = skillJsonObject["value"].GetAsInteger(),
                turn        = skillJsonObject["turn"].GetAsInteger(),
                frequency   = skillJsonObject["frequency"].GetAsInteger()
            };
            return enemySkillData;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    private List<EnemyData> GetMonsterList(JSONObject jsonResult)
    {
        var monsterList = new List<EnemyData>();
        // Uses .list directly, because ValidateHasMonsterList has already ensured the key exists
        // and the array is not empty.
        var jsonMonsterList = jsonResult["monsters"].list;

        jsonMonsterList.ForEach(monsterJsonObject =>
        {
            var monster = GetMonster(monsterJsonObject);
            monsterList.Add(monster);
        });

        return monsterList;
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message);
    }

    /// <summary>
    /// Throws KeyNotFoundException when "monsters" is absent and EmptyListException when it has no
    /// elements, for example {"monsters": []}.
    /// </summary>
    public static void ValidateHasMonsterList(JSONObject jsonObject)
    {
        var jsonKey = "monsters";
        if (!jsonObject.HasField(jsonKey))
        {
            throw new KeyNotFoundException("Not found monster key.");
        }

        if (jsonObject[jsonKey].Count < 1)
        {
            throw new EmptyListException("Monsters List");
        }
    }

    /// <summary>
    /// Applies the same two checks to a "levels" key. GetMonster does its own count check on each
    /// monster's levels instead of calling this method.
    /// </summary>
    public static void ValidateHasLevelsList(JSONObject jsonObject)
    {
        var jsonKey = "levels";
        if (!jsonObject.HasField(jsonKey))
        {
            throw new KeyNotFoundException("Not found levels key.");
        }

        if (jsonObject[jsonKey].Count < 1)
        {
            throw new EmptyListException("levels List");
        }
    }
}
