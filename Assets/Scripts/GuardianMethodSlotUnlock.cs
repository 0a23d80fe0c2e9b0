/*
 * Sends the member.guardians.slot.unlock request with the slot and price type, then reads the
 * member's updated coin, diamond and guardianSlotUnlock values from the reply. The stored callback
 * receives the parsed data on a success code. It receives code 500 with null data if parsing
 * throws, and no data for other codes or transport failures.
 */
using UnityEngine;
using System;

public class GuardianMethodSlotUnlock : MemberAPI_Method
{
	/// <summary>
	/// These codes are numbered differently from GuardianMethodSubmit.Code, where 300 means
	/// SLOT_NOT_AVAILABLE. Read a code against the class of the call that produced it.
	/// </summary>
	public new class Code : API_Code
	{
		public const int INVALID_DECK_ID = 300;
		public const int SLOT_NOT_AVAILABLE = 301;
		public const int INVALID_GUARDIAN_ID = 302;
	}

	public delegate void SlotUnlockCallback(int code,  string message, GuardianSlotUnlockData guardianSlotUnlockData = null);

	private static int slotToUnlock;

	public SlotUnlockCallback callback
	{
		get;
		set;
	}

	public override string methodName
	{
		get
		{
			return "member.guardians.slot.unlock";
		}
	}

	public void SlotUnlock(GuardianSlotUnlockRequest requestData, SlotUnlockCallback callback)
	{
		this.callback = callback;

		var form = new WWWRequestForm();
		AddDefaultToServerRequestForm(form);
		form.AddField("guardianSlotUnlock", requestData.GuardianSlotUnlock);
		form.AddField("priceType", (int)requestData.priceType);
		var request = new WWWRequest(monoBehaviour, methodServerUrl, form);

		monoBehaviour.StartCoroutine(RequestData(request));
	}

	public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
	{
		//Validate base first before adding on another.
		base.ValidateServerRequestForm(serverRequestForm);

		// Checks that both fields added in SlotUnlock are present in the form.
		ValidateServerRequestFormByKey(serverRequestForm, "guardianSlotUnlock");
		ValidateServerRequestFormByKey(serverRequestForm, "priceType");
	}

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		if (API_Helper.CodeIsSuccess(code))
		{
			GuardianSlotUnlockData guardianSlotUnlockData = null;
			try
			{
				guardianSlotUnlockData = GetGuardianSlotUnlockData(result);
			}
			catch(Exception ex)
			{
				code = 500;
				message = ex.Message;
			}
			callback(code, message, guardianSlotUnlockData);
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

	public static GuardianSlotUnlockData GetGuardianSlotUnlockData(JSONObject resultJson)
	{
		try
		{
			// All three values come from the reply's member object.
			var memberJson = resultJson["member"];
			var guardianSlotUnlockData = new GuardianSlotUnlockData();
			guardianSlotUnlockData.coin = memberJson["coin"].GetAsInteger();
			guardianSlotUnlockData.diamond = memberJson["diamond"].GetAsInteger();
			guardianSlotUnlockData.guardianSlotUnlock = memberJson["guardianSlotUnlock"].GetAsInteger();
			return guardianSlotUnlockData;
		}
		catch(Exception ex)
		{
			throw ex;
		}
	}
}
