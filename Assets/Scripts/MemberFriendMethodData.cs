/*
 * Fetches the member's friend, pending and request lists from member.friends.data and passes them
 * to the callback as MemberFriendData. Data sends only the default form fields, so this class has
 * no ValidateServerRequestForm override adding a key check.
 */
using UnityEngine;
using System;

public class MemberFriendMethodData : MemberAPI_Method
{
    public delegate void DataCallback(int code, string message, MemberFriendData memberFriendData = null);

    public class Code : API_Code
    {
    }

    public DataCallback callback { get; set; }

    public override string methodName
    {
        get
        {
            return "member.friends.data";
        }
    }

    public void Data(DataCallback callback)
    {
        this.callback = callback;
        WWWRequestForm wwwRequestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(wwwRequestForm);

        WWWRequest wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, wwwRequestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest));
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        MemberFriendData memberFriendData = null;
        // A parse exception on a success reply becomes code 500 with its message and null data.
        // Other codes pass through with null data.
        if (API_Code.CodeIsSuccess(code))
        {
            try
            {
                memberFriendData = MemberFriendMethodDataParser.GetMemberFriendData(result["member"]);
            }
            catch (Exception e)
            {
                code = 500;
                message = e.Message;
            }
        }
        callback(code, message, memberFriendData);
    }

    public override void OnRequestDataFailed(int code, string message = null)
    {
        callback(code, message);
    }
}
