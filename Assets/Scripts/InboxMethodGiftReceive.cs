/*
 * Claims the gift in one inbox message by sending member.inbox.gift.receive with memberInboxID,
 * which is validated in addition to the base fields. On a success code InboxMethodDataParser
 * parses the whole reply into the granted reward and the inbox data. A parse exception gives code
 * 500 with null data, and other codes or transport failures give no data.
 */
using System;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class InboxMethodGiftReceive : MemberAPI_Method
{
    public new class Code : API_Code
    {
        public const int INVALID_MEMBER_INBOX_ID = 300;
    }

    public delegate void GiftReceiveCallback(int code, string message, InboxGiftReceiveData inboxGiftReceiveData = null);

    public GiftReceiveCallback callback
    {
        get;
        set;
    }

    public override string methodName
    {
        get
        {
            return "member.inbox.gift.receive";
        }
    }

    public void GiftReceive(InboxRequire qRequire, GiftReceiveCallback callback)
    {
        this.callback = callback;

        var form = new WWWRequestForm();
        AddDefaultToServerRequestForm(form);
        // memberInboxID defaults to 0 in InboxRequire, so it is sent even when the caller never
        // set it.
        form.AddField("memberInboxID", qRequire.memberInboxID);

        var request = new WWWRequest(monoBehaviour, methodServerUrl, form);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        //Validate base first before adding on another.
        base.ValidateServerRequestForm(serverRequestForm);

        ValidateServerRequestFormByKey(serverRequestForm, "memberInboxID");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        if (API_Code.CodeIsSuccess(code))
        {
            InboxGiftReceiveData inboxGiftReceiveData = null;
            try
            {
                // Unlike InboxMethodData, this parser is given the full result rather than
                // result.member.inbox.
                inboxGiftReceiveData = InboxMethodDataParser.GetInboxGiftReceiveResult(result);
            }
            catch (Exception ex)
            {
                code = 500;
                message = ex.Message;
            }
            callback(code, message, inboxGiftReceiveData);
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
}
