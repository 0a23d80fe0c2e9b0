/*
 * Fetches assist candidates from member.friends.stage.data and passes them to the callback as
 * MemberFriendStageData. Data sends only the default fields. A success reply's member object is
 * split into friends and strangers, and a parse exception becomes code 500 with null data.
 */
using System;
using UnityEngine;

public class MemberFriendsStageMethodData : MemberAPI_Method
{
    public delegate void DataCallback(int code, string message, MemberFriendStageData memberFriendStageData = null);

    public class Code : API_Code
    {
    }

    public DataCallback callback { get; set; }

    public override string methodName
    {
        get
        {
            return "member.friends.stage.data";
        }
    }

    public void Data(DataCallback callback)
    {
        // Stored on the instance, so one object serves one request at a time.
        this.callback = callback;
        WWWRequestForm wwwRequestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(wwwRequestForm);

        WWWRequest wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, wwwRequestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        MemberFriendStageData memberFriendStageData = null;
        // Codes other than success skip parsing and reach the callback with null data.
        if (API_Code.CodeIsSuccess(code))
        {
            try
            {
                memberFriendStageData = GetMemberFriendStageData(result["member"]);
            }
            catch (Exception e)
            {
                code = 500;
                message = e.Message;
            }
        }
        callback(code, message, memberFriendStageData);
    }

    public override void OnRequestDataFailed(int code, string message = null)
    {
        callback(code, message);
    }

    /// <summary>
    /// assistFriends goes through GetFriendList, so they get the FriendList stance, a
    /// memberFriendID and timestamps. assistStranger goes through GetNonFriendList and gets none of
    /// these.
    /// </summary>
    public MemberFriendStageData GetMemberFriendStageData(JSONObject memberJson)
    {
        MemberFriendStageData memberData = new MemberFriendStageData()
        {
            assistFriends = MemberFriendMethodDataParser.GetFriendList(memberJson["assistFriends"]),
            assistStranger = MemberFriendMethodDataParser.GetNonFriendList(memberJson["assistStranger"])
        };

        return memberData;
    }
}
