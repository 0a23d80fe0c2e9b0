/*
 * Sends the member.guardians.submit request with the selected deck index and the deck's guardian
 * IDs joined into one string. The reply's code and message go straight to the stored callback, and
 * no result body is parsed.
 */
using UnityEngine;

public class GuardianMethodSubmit : MemberAPI_Method
{
	/// <summary>
	/// Here 300 is SLOT_NOT_AVAILABLE, while GuardianMethodSlotUnlock uses 300 for INVALID_DECK_ID.
	/// </summary>
	public new class Code : API_Code
	{
		public const int SLOT_NOT_AVAILABLE = 300;
		public const int INVALID_GUARDIAN_ID = 301;
	}

	public delegate void SubmitCallback(int code, string message);

	public SubmitCallback callback
	{
		get;
		set;
	}

	public override string methodName
	{
		get
		{
			return "member.guardians.submit";
		}
	}

	public void Submit(GuardianSubmitRequest requestData, SubmitCallback callback)
	{
		this.callback = callback;

		var form = new WWWRequestForm();
		AddDefaultToServerRequestForm(form);
		form.AddField("selectedGuardianDeckIndex", requestData.selectedGuardianDeckIndex);
		form.AddField("guardiansIDs", requestData.GetGuardianDeckAsString());
		var request = new WWWRequest(monoBehaviour, methodServerUrl, form);

		monoBehaviour.StartCoroutine(RequestData(request));
	}

	public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
	{
		//Validate base first before adding on another.
		base.ValidateServerRequestForm(serverRequestForm);

		ValidateServerRequestFormByKey(serverRequestForm, "selectedGuardianDeckIndex");
		ValidateServerRequestFormByKey(serverRequestForm, "guardiansIDs");
	}

	/// <summary>
	/// Success and error codes alike are forwarded unchanged, and the result JSON is ignored.
	/// </summary>
	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		callback(code, message);
	}

	public override void OnRequestDataFailed(int code, string message)
	{
		callback(code, message);
	}
}
