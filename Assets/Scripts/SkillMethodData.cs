/*
 * Fetches skill definitions and flattens them into one List<Skill>, with the entries under skill
 * first and the entries under gemComboSkill after them. On a success code both keys must exist and
 * be non-empty before parsing starts. An EmptyListException keeps its own code, any other
 * exception becomes 500, and the list stays null in both cases. Gem combo skills get SkillGemLevel
 * entries with a chance value, while other skills get SkillLevel entries with turn, frequency and
 * mgUse.
 */
using System;
using System.Collections.Generic;

public class SkillMethodData : DataAPI_Method
{
    public delegate void DataCallback(int code, string message,
        List<Skill> skillList = null);

    public class Code : API_Code
    {
        public const int EMPTY_LIST_CODE = 400;
    }

    public DataCallback callback { get; set; }
    public override string methodName { get { return "skill.data"; } }
    protected override string fileName { get { return "Skill"; } }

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
        if (API_Helper.CodeIsSuccess(code))
        {
            List<Skill> skillList = null;
            try
            {
                // Validation runs before parsing, so a missing key is reported as 500 and an empty
                // list is reported with the EmptyListException code, rather than returning a
                // partial list.
                ValidateHasKeySkill(result);
                skillList = GetSkillList(result);
            }
            catch (EmptyListException e)
            {
                // The exception's own code and message replace the server's values, so callers can
                // tell an empty list apart from a generic failure.
                code = e.Code;
                message = e.Message;
            }
            catch (Exception e)
            {
                code = 500;
                message = e.Message;
            }
            callback(code, message, skillList);
        }
        else
        {
            callback(code, message);
        }
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message);
    }

    /// <summary>
    /// Example: 3 entries under skill and 2 under gemComboSkill give a 5-element list, with the
    /// regular skills at indices 0 to 2 and the gem combo skills at 3 and 4.
    /// </summary>
    public static List<Skill> GetSkillList(JSONObject skillsJson)
    {
        var skillList = new List<Skill>();

        skillsJson["skill"].GetJsonObjectList().ForEach(delegate(
            JSONObject skillJson)
        {
            skillList.Add(GetSkill(skillJson));
        });

        skillsJson["gemComboSkill"].GetJsonObjectList().ForEach(delegate(
            JSONObject skillJson)
        {
            skillList.Add(GetSkill(skillJson));
        });

        return skillList;
    }

    /// <summary>
    /// gemNumber is read only for GemCombo skills and keeps its default for every other type. The
    /// parsed type is passed to the level parser so that each level is read with the matching set
    /// of fields.
    /// </summary>
    public static Skill GetSkill(JSONObject skillJson)
    {
        try
        {
            var skill = new Skill();
            skill.skillID = skillJson["id"].GetAsInteger();
            skill.name = skillJson["name"].GetAsString(false);
            skill.shortSummary = skillJson["shortDesc"].GetAsString(false);
            skill.summary = skillJson["desc"].GetAsString(false);
            skill.unlockLevel = skillJson["unlockLevel"].GetAsInteger();
            skill.type = (SkillType)skillJson["type"].GetAsInteger();
            skill.iconPath = skillJson["path"].GetString(false);
            skill.assetBundlePathID = 
                skillJson["assetBundleIndex"].GetInteger();
            if (skill.type == SkillType.GemCombo)
            {
                skill.gemNumber = skillJson["gemNumber"].GetAsInteger();
            }
            skill.skillCondition = GetSkillConditionList(skillJson);
            skill.skillLevel = GetSkillLevelList(skill.type, 
                skillJson["skillLevel"]);
            return skill;
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    /// <summary>
    /// The level entries keep the order in which they appear in the JSON array.
    /// </summary>
    public static List<SkillLevel> GetSkillLevelList(
        SkillType skillType, JSONObject skillLevelListJson)
    {
        try
        {
            var skillLevelList = new List<SkillLevel>();
            skillLevelListJson.GetJsonObjectList().ForEach(delegate(
                JSONObject skillLevelJson)
            {
                skillLevelList.Add(GetSkillLevel(skillType, skillLevelJson));
            });
            return skillLevelList;
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    /// <summary>
    /// SkillGemLevel is returned through the SkillLevel return type, so a caller can reach its
    /// chance value only after a runtime type check. Gem levels never read turn, frequency or
    /// mgUse, and other levels never read chance.
    /// </summary>
    public static SkillLevel GetSkillLevel(
        SkillType skillType, JSONObject skillLevelJson)
    {
        var level = skillLevelJson["level"].GetAsInteger();
        var value = skillLevelJson["value"].GetAsInteger();
        var price = skillLevelJson["price"].GetAsInteger();

        if (skillType != SkillType.GemCombo)
        {
            var turn = skillLevelJson["turn"].GetAsInteger();
            var frequency = skillLevelJson["frequency"].GetAsInteger();
            var mgUse = skillLevelJson["mgUse"].GetAsInteger();
            return new SkillLevel(level, value, turn, frequency, mgUse, price);

        }
        else
        {
            var chance = skillLevelJson["chance"].GetAsInteger();
            return new SkillGemLevel(level, value, chance, price);
        }
    }

    /// <summary>
    /// The array is sized to the condition count, so index i of the result matches index i of the
    /// JSON list.
    /// </summary>
    public static SkillCondition[] GetSkillConditionList(JSONObject skillJson)
    {
        var skillConditionJsonList = skillJson["condition"]
            .GetJsonObjectList();
        var skillConditionArray = 
            new SkillCondition[skillConditionJsonList.Count];
        for (int i = 0; i < skillConditionJsonList.Count; i++)
        {
            skillConditionArray[i] = GetSkillCondition(
                skillConditionJsonList[i]);
        }
        return skillConditionArray;
    }

    public static SkillCondition GetSkillCondition(
        JSONObject skillConditionJson)
    {
        var skillID = skillConditionJson["id"].GetAsInteger();
        var level = skillConditionJson["level"].GetAsInteger();
        return new SkillCondition(skillID, level);
    }

    /// <summary>
    /// Checks skill before gemComboSkill and stops at the first problem, so an empty skill list is
    /// reported even when gemComboSkill is also missing.
    /// </summary>
    public static void ValidateHasKeySkill(JSONObject jsonObject)
    {
        var keyList = new string[]{"skill", "gemComboSkill"};
        foreach (var key in keyList)
        {
            if (!jsonObject.HasField(key))
            {
                var exception = new KeyNotFoundException("Not found " + key 
                    + " key.");
                throw exception;
            }
            if (jsonObject[key].Count < 1)
                throw new EmptyListException(key);
        }
    }
}
