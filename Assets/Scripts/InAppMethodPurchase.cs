/*
 * Reports a completed store purchase to member.iap.purchase with the product, transaction and
 * billing type IDs. It then reads the member's coin, diamond and energy from the reply into an
 * InAppPurchaseResult. The stored callback gets that result on a success code, code 500 with null
 * if parsing throws, and no result otherwise.
 */
using System;
using UnityEngine;

public class InAppMethodPurchase : MemberAPI_Method
{
    public class Code : API_Code
    {
        public const int INVALID_IN_APP_PURCHASE_ID = 300;
        public const int NOT_ENOUGH_DIAMOND = 301;
    }

    public delegate void DataCallback(int code, string message, InAppPurchaseResult result = null);

    public override string methodName
    {
        get
        {
            return "member.iap.purchase";
        }
    }

    public DataCallback callback
    {
        get;
        set;
    }

    public void GetData(InAppPurchaseRequire require, DataCallback callback)
    {
        this.callback = callback;
        var form = new WWWRequestForm();
        AddDefaultToServerRequestForm(form);
        // InAppPurchaseRequire defaults to 0 and an empty string, so fields the caller never set
        // are still sent with those values.
        form.AddField("inAppPurchaseID", require.inAppPurchaseID);
        form.AddField("transactionID", require.transactionID);
        form.AddField("billingTypeID", require.billingTypeID);
        var request = new WWWRequest(monoBehaviour, methodServerUrl, form);

        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        //Validate base first before adding on another.
        base.ValidateServerRequestForm(serverRequestForm);

        // Beyond the base fields, inAppPurchaseID is the one key checked here; transactionID and
        // billingTypeID are sent without a presence check.
        ValidateServerRequestFormByKey(serverRequestForm, "inAppPurchaseID");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        if (API_Helper.CodeIsSuccess(code))
        {
            InAppPurchaseResult dataResult = null;
            try
            {
                dataResult = null;

                dataResult = GetMemberResult(result["member"]);
            }
            catch (Exception ex)
            {
                code = 500;
                message = ex.Message;
            }
            callback(code, message, dataResult);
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
    /// Throws KeyNotFoundException when the reply has no member key. Throws EmptyListException,
    /// with the key name as its message, when member has zero entries.
    /// </summary>
    public static void ValidateMemberArray(JSONObject result)
    {
        var memberKey = "member";
        if (!result.HasField(memberKey))
        {
            throw new System.Collections.Generic.KeyNotFoundException("Not found " + memberKey + " key.");
        }
        if (result[memberKey].Count < 1)
        {
            throw new EmptyListException(memberKey);
        }
    }

    public static InAppPurchaseResult GetMemberResult(JSONObject member)
    {
        // The three totals come from the member object in the reply, not from the purchased
        // product's values.
        var coin = member["coin"].GetAsInteger();
        var diamond = member["diamond"].GetAsInteger();
        var energy = member["energy"].GetAsInteger();
        return new InAppPurchaseResult(coin, diamond, energy);
    }
}
