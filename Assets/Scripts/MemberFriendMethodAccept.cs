/*
 * Accepts a friend request through member.friends.accept, identified by memberFriendID, and
 * returns the friend lists parsed from the reply through the callback. Accept stores the callback
 * and starts the request coroutine on monoBehaviour, which must be set first. The reply's member
 * object is parsed by MemberFriendMethodDataParser.GetMemberFriendData.
 */
using System;
using UnityEngine;

public class MemberFriendMethodAccept : MemberAPI_Method
{
    public delegate void AcceptCallback(int code, string message, MemberFriendData memberFriendData = null);

    public class Code : API_Code
    {
        /// <summary>
        /// Named code 303 for a full friend list. MemberFriendMethodRequest uses the same value and
        /// name.
        /// </summary>
        public const int FriendListFull = 303;
    }

    public AcceptCallback callback { get; set; }

    public override string methodName
    {
        get
        {
            return "member.friends.accept";
        }
    }

    public void Accept(FriendAcceptRequire require, AcceptCallback callback)
    {
        this.callback = callback;
        WWWRequestForm wwwRequestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(wwwRequestForm);
        wwwRequestForm.AddField("memberFriendID", require.memberFriendID);

        WWWRequest wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, wwwRequestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest));
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "memberFriendID");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        MemberFriendData memberFriendData = null;
        // Parsing happens only for a success code. If it throws, the code becomes 500 and the
        // message becomes the exception's, with null data, so the callback still runs once.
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
