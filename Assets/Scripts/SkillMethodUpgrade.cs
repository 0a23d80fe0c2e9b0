/*
 * Sends a skill upgrade request by skillID and returns the member's new coin value and skill data.
 * Upgrade stores the callback, adds skillID to the default form, and starts the request coroutine.
 * On a success code the member object of the result is parsed, and a parse exception turns the
 * reply into code 500 with a null payload. Non-success codes and request failures pass code and
 * message through unchanged.
 */
using System;

public class SkillMethodUpgrade : MemberAPI_Method
{
    public delegate void UpgradeCallback(
        int code, string message,
        SkillUpgradeData skillUpgradeData = null);

    public class Code : API_Code
    {
        public const int INVALID_MEMBER_SKILL_ID = 300;
        public const int NOT_ENOUGH_COIN = 301;
    }

    public UpgradeCallback callback { get; set; }
    public override string methodName
    {
        get { return "member.skill.upgrade"; }
    }

    public void Upgrade(SkillUpgradeRequest requestData, 
        UpgradeCallback callback)
    {
        this.callback = callback;
        var requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        requestForm.AddField("skillID", requestData.skillID);
        var request = new WWWRequest(monoBehaviour, methodServerUrl,
            requestForm);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void ValidateServerRequestForm(
        ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "skillID");
    }

    public override void OnRequestDataSuccess(int code, string message,
        JSONObject result)
    {
        // Non-success codes skip parsing, so the payload argument takes its null default.
        if (API_Helper.CodeIsSuccess(code))
        {
            SkillUpgradeData skillUpgradeData = null;
            try
            {
                skillUpgradeData = GetSkilUpgradeData(result);
            }
            catch (Exception e)
            {
                code = 500;
                message = e.Message;
            }
            callback(code, message, skillUpgradeData);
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
    /// playerCoin comes from member.coin and playerSkill from member.skill through the shared
    /// member parser. If either read throws, no partially built object is returned.
    /// </summary>
    public static SkillUpgradeData GetSkilUpgradeData(JSONObject result)
    {
        try
        {
            var memberJson = result["member"];
            var skillUpgradeData = new SkillUpgradeData
            {
                playerCoin = memberJson["coin"].GetAsInteger(),
                playerSkill = MemberMethodDataParser.GetPlayerSkill(
                    memberJson["skill"]),
            };
            return skillUpgradeData;
        }
        catch (Exception e)
        {
            throw e;
        }
    }
}
