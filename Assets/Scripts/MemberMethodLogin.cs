/*
 * Performs the member login by posting the user ID, SDK token, nonce, device details and app
 * version, then decodes the reply for the stored callback. A success code yields `MemberLoginData`
 * (member ID, register flag, auth token), and the ban code 302 yields `MemberLoginBanData`. Any
 * other code passes through with both left null. A parse exception in either branch becomes code
 * 500 with the exception's message.
 */
using System;

public class MemberMethodLogin : API_Method
{
	#region Properties

	public override string methodName
	{
		get { return "member.login"; }
	}

	#endregion

	#region Request

	public MemberMethodLogin.LoginCallback callback { get; set; }

	public void Login(MemberLoginRequest requestData, LoginCallback callback)
	{
		this.callback = callback;
		
		// request
		WWWRequestForm serverRequestForm = new WWWRequestForm();
		this.AddDefaultToServerRequestForm(serverRequestForm);

		serverRequestForm.AddField("userID", requestData.userID);
		// The request's `token` is sent under the form key `sdkToken`.
		serverRequestForm.AddField("sdkToken", requestData.token);
		serverRequestForm.AddField("nonce", requestData.nonce);
		serverRequestForm.AddField("deviceID", requestData.deviceID);
		serverRequestForm.AddField("deviceModel", requestData.deviceModel);
		serverRequestForm.AddField("osVersion", requestData.osVersion);
		serverRequestForm.AddField("appVersion", requestData.appVersion);

		WWWRequest wwwRequest = new WWWRequest(this.monoBehaviour, this.methodServerUrl, serverRequestForm);
		this.monoBehaviour.StartCoroutine(this.RequestData(wwwRequest));
	}

	#endregion

	#region Request Results

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		MemberLoginData loginData = null;
		MemberLoginBanData banData = null;

		if (API_Helper.CodeIsSuccess(code))
		{
			try
			{
				int memberID = result["memberID"].GetAsInteger();
				bool isRegister = result["isRegister"].GetAsBool();
				string authToken = result["authToken"].GetAsString();
				loginData = new MemberLoginData(memberID, isRegister, authToken);
			}
			catch (System.Exception e)
			{
				UnityEngine.Debug.Log("catch e.message = " + e.Message);
				code = 500;
				message = e.Message;
			}
		} else if (MemberMethodLogin.Code.CodeIsUserWasBan(code))
		{
			try
			{
				// The status arrives as an integer and is converted to `MemberStatusType`.
				MemberStatusType memberStatusType = EnumUtil.ConvertToEnum<MemberStatusType>(result["memberStatusType"].GetInteger());
				// For any ban other than `TemporaryBan`, the end date stays the default
				// `DateTime`, because the server's `endDate` is read only for temporary bans.
				DateTime endDateTime = new DateTime();
				if (memberStatusType == MemberStatusType.TemporaryBan)
				{
					endDateTime = DateTimeUtils.SafetyParse(result["endDate"].GetString());
				}
				banData = new MemberLoginBanData(memberStatusType, endDateTime);
			}
			catch (System.Exception e)
			{
				UnityEngine.Debug.Log("catch e.message = " + e.Message);
				code = 500;
				message = e.Message;
			}
		}

		// Reached for every code: on success only `loginData` is set, on a ban only `banData`, and
		// otherwise both are null.
		callback(code, message, loginData, banData);
	}

	public override void OnRequestDataFailed(int code, string message)
	{
		callback(code, message);
	}

	#endregion

	#region ServerRequestForm

	/// <summary>
	/// Only user ID, SDK token and nonce are required; the device and version fields are sent but
	/// not checked.
	/// </summary>
	public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
	{
		base.ValidateServerRequestForm(serverRequestForm);
		this.ValidateServerRequestFormByKey(serverRequestForm, "userID");
		this.ValidateServerRequestFormByKey(serverRequestForm, "sdkToken");
		this.ValidateServerRequestFormByKey(serverRequestForm, "nonce");
	}

	#endregion

	#region Delegate Methods

	public delegate void LoginCallback(int code, string message, MemberLoginData loginData = null, MemberLoginBanData memberLoginBanData = null);

	#endregion

	public class Code : API_Code
	{
		/// <summary>
		/// 300 and 301 have no helpers here; only the ban code has a check used above.
		/// </summary>
		public const int FORM_VALIDATION_FAILED = 300;
		public const int AUTH_TOKEN_VERIFY_FAILED = 301;
		public const int USER_WAS_BAN = 302;

		public static bool CodeIsUserWasBan(int code)
		{
			return code == USER_WAS_BAN;
		}
	}
}
