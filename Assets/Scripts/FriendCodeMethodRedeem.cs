/*
 * Sends a friend code to the server's member.friend.code.redeem method and turns the reply into
 * FriendCodeRedeemData for the caller. Redeem stores the callback, fills the form and starts the
 * request coroutine on monoBehaviour. OnRequestDataSuccess and OnRequestDataFailed each pass the
 * outcome to that callback once.
 */
using System;
using UnityEngine;

public class FriendCodeMethodRedeem : MemberAPI_Method
{
    public delegate void RedeemCallback(int code, string message, FriendCodeRedeemData friendCodeRedeemData = null);

    public class Code : API_Code
    {
        public const int INVALID_FRIEND_CODE = 300;
    }

    public RedeemCallback callback { get; set; }

    public override string methodName
    {
        get
        {
            return "member.friend.code.redeem";
        }
    }

    public void Redeem(FriendCodeRedeemRequire require, RedeemCallback callback)
    {
        // The callback is kept on the instance, so a second Redeem on the same object replaces the
        // first callback.
        this.callback = callback;
        WWWRequestForm wwwRequestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(wwwRequestForm);
        wwwRequestForm.AddField("friendCode", require.friendCode);

        WWWRequest wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, wwwRequestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest));
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "friendCode");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        // Only a success code is parsed. A parse exception becomes code 500 with the exception's
        // message and null data, so the callback sees a failure instead of the exception escaping.
        if (API_Code.CodeIsSuccess(code))
        {
            FriendCodeRedeemData friendCodeRedeemData = null;
            try
            {
                friendCodeRedeemData = GetFriendCodeRedeemData(result);
            }
            catch (Exception e)
            {
                code = 500;
                message = e.Message;
            }
            callback(code, message, friendCodeRedeemData);
        }
        else
        {
            callback(code, message, null);
        }
    }

    public override void OnRequestDataFailed(int code, string message = null)
    {
        callback(code, message, null);
    }

    public static FriendCodeRedeemData GetFriendCodeRedeemData(JSONObject result)
    {
        // Reads isFriendCodeRedeemed and inbox from the reply's member object. Any exception
        // thrown while reading is caught in OnRequestDataSuccess.
        JSONObject memberJson = result["member"];
        FriendCodeRedeemData data = new FriendCodeRedeemData()
        {
            isFriendCodeRedeemed = memberJson["isFriendCodeRedeemed"].GetAsBool(),
            inbox = InboxMethodDataParser.GetInbox(memberJson["inbox"])
        };

        return data;
    }
}
