/*
 * Requests member.home.data and parses the member object into HomeData. The daily-login fields and
 * the three notification counts are read for every success code. Coin, diamond, guardians and
 * inventory are read only when the code is exactly 200. A parse exception sends code 500 together
 * with the partly filled HomeData.
 */
using UnityEngine;
using System;

public class HomeMethodData : MemberAPI_Method
{
	public new class Code : API_Code
	{
		public const int ALREADY_CLAIMED = 201;
		public const int DAILY_LOGIN_COMPLETE = 202;
		public const int INVALID_VALUE = 300;
	}

	public delegate void DataCallback(int code, string message, HomeData homeData = null);

	public DataCallback callback
	{
		get;
		set;
	}

	public override string methodName
	{
		get
		{
			return "member.home.data";
		}
	}

	public void Data(DataCallback callback)
	{
		this.callback = callback;

		WWWRequestForm form = new WWWRequestForm();
		AddDefaultToServerRequestForm(form);
		var request = new WWWRequest(monoBehaviour, methodServerUrl, form);

		monoBehaviour.StartCoroutine(RequestData(request));
	}

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		if (API_Helper.CodeIsSuccess(code))
		{
			HomeData homeData = new HomeData();
			try
			{
                var member = result["member"];

                var dailyLoginTimeStampStr = member["dailyLoginTimeStamp"].GetAsString(); //A string use for DateTime parse.
                var dailyLoginTimeStamp = DateTimeUtils.SafetyParse(dailyLoginTimeStampStr);

				homeData.dailyLoginCount = member["dailyLoginCount"].GetAsInteger();
				homeData.dailyLoginTimeStamp = dailyLoginTimeStamp ;

                homeData.questNotifyCount = result["questNotify"].GetInteger();
                homeData.inboxNotifyCount = result["inboxNotify"].GetInteger();
                homeData.socialNotifyCount = result["socialNotify"].GetInteger();

                // Other success codes, such as 201 ALREADY_CLAIMED or 202 DAILY_LOGIN_COMPLETE,
                // leave these fields at their defaults: zero, a null inventory and the empty
                // guardian list.
                if (code == 200)
                {
                    homeData.coin = member["coin"].GetAsInteger();
                    homeData.diamond = member["diamond"].GetAsInteger();

                    // 取玩家寵物
                    homeData.guardian = MemberMethodDataParser.GetMemberGuardiansList(member);

                    //取玩家Inventory
                    homeData.inventory = MemberMethodDataParser.GetPlayerInventories(member);
                }
			}
			catch(Exception ex)
			{
				code = 500;
				message = ex.Message;
			}
			// homeData is not null on this branch, even after an exception; only the non-success
			// branch passes null.
			callback(code, message, homeData);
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
