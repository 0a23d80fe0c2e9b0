/*
 * Requests the member level list from the server and parses it into PlayerLevel objects. GetData
 * keeps the caller's callback and starts the request coroutine on the supplied MonoBehaviour.
 * OnRequestDataSuccess or OnRequestDataFailed then passes that callback a code, a message and,
 * when parsing succeeds, the parsed list. Parsing first validates the "levels" array, then maps
 * each entry with GetMemberLevel.
 */
using System;
using System.Collections.Generic;

public class MemberLevelMethodData : DataAPI_Method
{
    public class Code : API_Code
    {
        public const int EMPTY_LIST_CODE = 400;
    }

    public delegate void DataCallback(int code, string message, List<PlayerLevel> memberLevelList = null);

    public DataCallback callback { get; set; }
    public override string methodName { get { return "member.level.data"; } }

    protected override string fileName { get { return "MemberLevel"; } }

    public void GetData(DataCallback callback)
    {
        // The callback has to be stored before the coroutine starts, because both result handlers
        // invoke this property.
        this.callback = callback;

        var requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        WWWRequest memberWWWRequest = new WWWRequest(monoBehaviour: monoBehaviour, url: methodServerUrl, requestForm: requestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest: memberWWWRequest));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        if (API_Helper.CodeIsSuccess(code))
        {
            try
            {
                var memberLevelList = new List<PlayerLevel>();
                memberLevelList = GetMemberLevelList(result);
                callback(code, message, memberLevelList);
            }
            catch (EmptyListException emptyEx)
            {
                // An empty "levels" array is reported with the exception's own code and message,
                // not as a success with an empty list. Any other parse failure, including a
                // missing "levels" key, becomes code 500 below.
                callback(emptyEx.Code, emptyEx.Message, null);
            }
            catch (Exception ex)
            {
                callback(500, ex.Message, null);
            }
        }
        else
        {
            // On a non-success code the list argument takes its default of null.
            callback(code: code, message: message);
        }
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message);
    }

    public static List<PlayerLevel> GetMemberLevelList(JSONObject json)
    {
        // Throws before any entry is read: KeyNotFoundException if "levels" is absent,
        // EmptyListException if it has no elements. For example, {"levels": []} fails here, while
        // {"levels": [{...}]} continues.
        ValidateHasMemberLevelsArray(json);

        try
        {
            var memberLevelList = new List<PlayerLevel>();
            var jObjectList = json["levels"].list;
            // An exception from any single entry aborts the whole list, so no partial list is
            // returned.
            jObjectList.ForEach(memberLevelJsonObject =>
            {
                var memberLevel = GetMemberLevel(memberLevelJsonObject);
                memberLevelList.Add(memberLevel);
            });

            return memberLevelList;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    public static PlayerLevel GetMemberLevel(JSONObject jsonObject)
    {
        // maxFriends is not read from the JSON; every parsed level gets this fixed value of 10.
        const int MAX_FRIEND_DEFAULT = 10;
        try
        {
            // Several JSON keys differ from the field names: "magic" fills mgRate, "attack" fills
            // atk and "criAttack" fills criAtk.
            var memberLevel = new PlayerLevel
            {
                id          = jsonObject["id"].GetAsInteger(),
                level       = jsonObject["level"].GetAsInteger(),

                hp          = jsonObject["hp"].GetAsInteger(),
                hpRate      = jsonObject["hpRate"].GetAsInteger(),
                mgRate      = jsonObject["magic"].GetAsInteger(),
                atk         = jsonObject["attack"].GetAsInteger(),
                criRate     = jsonObject["criRate"].GetAsInteger(),
                criAtk      = jsonObject["criAttack"].GetAsInteger(),
                coinRate    = jsonObject["coinRate"].GetAsInteger(),
                guardianRate = jsonObject["guardianRate"].GetAsInteger(),

                maxEnergy   = jsonObject["maxEnergy"].GetAsInteger(),
                maxExp      = jsonObject["maxExp"].GetAsInteger(),

                dragTime    = jsonObject["dragTime"].GetAsInteger(),

                maxFriends  = MAX_FRIEND_DEFAULT
            };

            return memberLevel;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    public static void ValidateHasMemberLevelsArray(JSONObject json)
    {
        var jsonKey = "levels";
        if (!json.HasField(jsonKey))
        {
            throw new KeyNotFoundException($"Not found {jsonKey} key.");
        }

        if (json[jsonKey].Count < 1)
        {
            throw new EmptyListException(jsonKey);
        }
    }
}
