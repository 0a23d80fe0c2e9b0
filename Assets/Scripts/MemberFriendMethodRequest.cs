/*
 * Sends a friend request for friendID through member.friends.request and returns the friend lists
 * parsed from the reply's member object. The callback is stored on the instance, and the request
 * coroutine is started on monoBehaviour.
 */
using System;
using UnityEngine;

public class MemberFriendMethodRequest : MemberAPI_Method
{
    public delegate void RequestCallback(int code, string message, MemberFriendData memberFriendData = null);

    /// <summary>
    /// Named codes 301 and 303. MemberFriendMethodGift gives 301 a different name, so a code must
    /// be read against the method that returned it.
    /// </summary>
    public class Code : API_Code
    {
        public const int AlreadySendRequest = 301;
        public const int FriendListFull = 303;
    }

    public RequestCallback callback { get; set; }

    public override string methodName
    {
        get
        {
            return "member.friends.request";
        }
    }

    public void Request(FriendRequestRequire require, RequestCallback callback)
    {
        this.callback = callback;
        WWWRequestForm wwwRequestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(wwwRequestForm);
        wwwRequestForm.AddField("friendID", require.friendID);

        WWWRequest wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, wwwRequestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest));
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "friendID");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        MemberFriendData memberFriendData = null;
        // Parse failures become code 500 with the exception message and null data.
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
