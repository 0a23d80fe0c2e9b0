/*
 * Two inbox mail endpoints that share one pattern: store the callback, send the member inbox ID,
 * run the request coroutine, then report through the stored callback. Deleting a mail returns the
 * inbox rebuilt from member.inbox, with parse errors turned into code 500 and the exception
 * message. Marking a mail read returns only the code and message.
 */
using System;

public class InboxMethodMailDelete : MemberAPI_Method
{
	public delegate void DeleteMailCallback(int code, string message, InboxData inboxData = null);

	public override string methodName
	{
		get { return "member.inbox.mail.delete"; }
	}

	public DeleteMailCallback callback
	{
		get;
		set;
	}

	public void DeleteEmail(InboxRequire requireData, DeleteMailCallback callback)
	{
		this.callback = callback;

		WWWRequestForm serverRequestForm = new WWWRequestForm();
		this.AddDefaultToServerRequestForm(serverRequestForm);
		// Identifies the mail by its member inbox ID; validation requires this field.
		serverRequestForm.AddField("memberInboxID", requireData.memberInboxID);

		WWWRequest wwwRequest = new WWWRequest(this.monoBehaviour, this.methodServerUrl, serverRequestForm);
		this.monoBehaviour.StartCoroutine(this.RequestData(wwwRequest));
	}

	public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
	{
		base.ValidateServerRequestForm(serverRequestForm);
		this.ValidateServerRequestFormByKey(serverRequestForm, "memberInboxID");
	}


	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		// Non-success codes skip parsing and leave inboxData null.
		if (API_Code.CodeIsSuccess(code))
		{
			InboxData inboxData = null;
			try {
				inboxData = InboxMethodDataParser.GetInbox(result["member"]["inbox"]);
			} catch(Exception exception) {
				code = 500;
				message = exception.Message;
			}
			this.callback(code, message, inboxData);
		}else {
			this.callback(code, message);
		}
	}
	public override void OnRequestDataFailed (int code, string message = null)
	{
		this.callback(code, message);
	}
}

public class InboxMethodMailRead : MemberAPI_Method
{
	public override string methodName
	{
		get { return "member.inbox.mail.read"; }
	}

	/// <summary>
	/// Carries only status, since marking a mail read hands no data to the caller.
	/// </summary>
	public delegate void ReadedMailCallback(int code, string message);

	public class Code : API_Code
	{
		public const int INVALID_MEMBER_INBOX_ID = 300;
	}

	public ReadedMailCallback callback
	{
		get;
		set;
	}

	public void Read(InboxRequire requireData, ReadedMailCallback callback)
	{
		this.callback = callback;

		WWWRequestForm serverRequestForm = new WWWRequestForm();
		this.AddDefaultToServerRequestForm(serverRequestForm);
		serverRequestForm.AddField("memberInboxID", requireData.memberInboxID);

		WWWRequest wwwRequest = new WWWRequest(this.monoBehaviour, this.methodServerUrl, serverRequestForm);
		this.monoBehaviour.StartCoroutine(this.RequestData(wwwRequest));
	}

	public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
	{
		base.ValidateServerRequestForm(serverRequestForm);
		this.ValidateServerRequestFormByKey(serverRequestForm, "memberInboxID");
	}

	/// <summary>
	/// The reply body is ignored and the code is forwarded whether or not it is a success, so
	/// callers must check it.
	/// </summary>
	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		callback(code, message);
	}

	public override void OnRequestDataFailed(int code, string message = null)
	{
		this.callback(code, message);
	}
}
