/*
 * Redeems an item code through "member.item.code.redeem" and returns the member's inbox as rebuilt
 * after the redeem. Redeem stores the callback before starting the request coroutine, and the
 * success and failure handlers both report through it.
 */
using System;

public class ItemCodeMethodRedeem : MemberAPI_Method
{
	public class Code : API_Code
	{
		public const int INVALID_ITEM_CODE = 300;
		public const int EXPIRED_CODE = 301;
		public const int REDEEMED_CODE = 302;
	}

    public delegate void RedeemCallback(int code, string message, ItemCodeRedeemData itemCodeRedeemData = null);
    
    public override string methodName
	{
		get { return "member.item.code.redeem"; }
	}

	public RedeemCallback callback
	{
		get;
		set;
	}

	public void Redeem(ItemCodeRedeemRequire require, RedeemCallback callback)
	{
		this.callback = callback;

		WWWRequestForm serverRequestForm = new WWWRequestForm();
		this.AddDefaultToServerRequestForm(serverRequestForm);
		// The code string is sent as given; ValidateServerRequestForm then requires the field to
		// exist.
		serverRequestForm.AddField("itemCode", require.itemCode);

		WWWRequest wwwRequest = new WWWRequest(this.monoBehaviour, this.methodServerUrl, serverRequestForm);
		this.monoBehaviour.StartCoroutine(this.RequestData(wwwRequest));
	}

	public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
		base.ValidateServerRequestForm(serverRequestForm);
		this.ValidateServerRequestFormByKey(serverRequestForm, "itemCode");
	}

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		// On success the inbox is parsed, and a parse error becomes code 500 with the exception
		// message and null data; other codes are forwarded unchanged.
		if (API_Code.CodeIsSuccess(code))
		{
			ItemCodeRedeemData itemCodeRedeemData = null;
            try
            {
				itemCodeRedeemData = GetItemCodeRedeemData(result);
            }
            catch (Exception error)
            {
                code = 500;
                message = error.Message;
            }
            callback(code, message, itemCodeRedeemData);
        }
		else
        {
            callback(code, message);
		}
	}

	/// <summary>
	/// message defaults to null, so a failure can reach the callback without text.
	/// </summary>
	public override void OnRequestDataFailed(int code, string message = null)
	{
        callback(code, message);
	}

    public static ItemCodeRedeemData GetItemCodeRedeemData(JSONObject result)
    {
        try
        {
            ItemCodeRedeemData data = new ItemCodeRedeemData
            {
                inbox = InboxMethodDataParser.GetInbox(result["member"]["inbox"])
            };
            return data;
        }
        catch (Exception error)
        {
            throw error;
        }
    }
}
