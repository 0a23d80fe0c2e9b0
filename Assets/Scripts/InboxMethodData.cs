/*
 * Requests member.inbox.data with the current localization language and parses result.member.inbox
 * through InboxMethodDataParser. A parse exception gives code 500 with a null inbox, and transport
 * failures pass null explicitly.
 */
using UnityEngine;
using System;

public class InboxMethodData : MemberAPI_Method
{
	public delegate void DataCallback(int code, string message, InboxData inboxData = null);

	public DataCallback callback
	{
		get;
		set;
	}

	public override string methodName
	{
		get
		{
			return "member.inbox.data";
		}
	}

	public void GetData(DataCallback callback)
	{
		this.callback = callback;

		WWWRequestForm form = new WWWRequestForm();
		AddDefaultToServerRequestForm(form);

		//Add Request Data
		form.AddField("langauge", Localization.language);
		var request = new WWWRequest(monoBehaviour, methodServerUrl, form);

		monoBehaviour.StartCoroutine(RequestData(request));
	}

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		if (API_Code.CodeIsSuccess(code))
		{
			InboxData inboxData = null;
			try
			{
				// The inbox is nested two levels down, under member and then inbox.
				inboxData = InboxMethodDataParser.GetInbox(result["member"]["inbox"]);
			}
			catch(Exception ex)
			{
				code = 500;
				message = ex.Message;
			}
			callback(code, message, inboxData);
		}
		else
		{
			callback(code, message);
		}
	}

	public override void OnRequestDataFailed(int code, string message=null)
	{
		callback(code, message, null);
	}
}
