/*
 * Demo screen that connects BaseController's buttons to DraneMexSDK calls and shows each result
 * through the shared text fields. Awake (from the base class) scales the layout, Start assigns the
 * click handlers, OnGUI draws the panel every GUI pass, and Update starts the SDK. Every SDK
 * callback writes the user ID, token and message fields, which the next OnGUI pass displays. Until
 * Start runs the handlers are null, so DrawView ignores clicks.
 */
using UnityEngine;

public class DemoController : BaseController {
	
	void Start() {
		Debug.Log("onStart in DemoController Active");

		#region Test Data
		textPartnerCode = string.Empty;
		// Passed as the action argument to both package-name login requests.
		textAction = "com.as.demopmsdkunity";

		#endregion

		// Method groups are assigned once here; DrawView calls them through the base delegates.
		onClickInitButton = OnClickInitButton;
		onClickLoginButton = OnClickLoginButton;
		onClickGuestLoginButton = OnClickGuestLoginButton;
		onClickAutoLoginButton = OnClickAutoLoginButton;
		onClickLogoutButton = OnClickLogoutButton;
		onClickCheckLoginStatusButton = OnClickLoginStatus;
		onClickBindAccountButton = OnClickBindAccount;

		onClickSandboxButton = OnClickSandboxButton;
	}
	

	void OnEnable () {
		Debug.Log ("I'm On enable");
	}

	void OnDestroy(){
		Debug.Log ("OnDestroy in DemoController Active");
	}

	/// <summary>
	/// Only defers to the base, which scales all layout sizes.
	/// </summary>
	protected override void Awake(){
		base.Awake ();
	}

	void OnGUI(){
		DrawView ();
	}

	// Update is called once per frame
	void Update () {
		// Repeats initialization every frame until DraneMexSDK.isInit returns true, using whatever
		// partner code the field holds at that moment.
		if (!DraneMexSDK.isInit()) {
			initDraneMexSDKAndSETCallBackFromDraneMexApplcation ();
		}
	}

	private void initDraneMexSDKAndSETCallBackFromDraneMexApplcation(){
		DraneMexSDK.InitLogin(textPartnerCode);

		// Registers a handler that fills the user ID, token and a "Success" message.
		DraneMexSDK.GetReceiveParameterWithIntent(delegate (string userId,string token){
			Debug.Log("RequestLogin.onSuccess ==> userId: " + userId);
			textUserId = userId;
			textAuthToken = token;
			textAuthMessage = "Success";
		});
	}



	/// <summary>
	/// Initializes again with the partner code currently typed in the field.
	/// </summary>
	private void OnClickInitButton(){
		Debug.Log ("JalnorexSDK already initialized ==> partnerCode: " + textPartnerCode);
		DraneMexSDK.InitLogin (textPartnerCode);
	}

	private void OnClickSandboxButton(bool isOn){
		Debug.Log ("OnClickSandboxButton: " + isOn);
		DraneMexSDK.UseSandBox (isOn);
	}

	private void OnClickLoginButton(){
		// Success stores the user ID and token; failure clears both and shows the SDK's message
		// instead.
		DraneMexSDK.OnRequestLoginDraneMexWithPackageNameSuccessCallback OnSuccessCallback= ((string userId , string token) => {
			Debug.Log("RequestLogin.onSuccess ==> userId: " + userId);
			textUserId = userId;
			textAuthToken = token;
			textAuthMessage = "Success";
		});

		DraneMexSDK.OnRequestLoginDraneMexWithPackageNameFailureCallback OnFailCallback = ((string message) =>{
			textUserId = string.Empty;
			textAuthToken = string.Empty;
			textAuthMessage = message;
		});

		// The login button passes 0 as the second argument.
		DraneMexSDK.RequestLoginDranemexWithPackageName(textPartnerCode,0, textAction, OnSuccessCallback, OnFailCallback);
	}

	private void OnClickGuestLoginButton(){
		DraneMexSDK.OnRequestLoginDraneMexWithPackageNameSuccessCallback OnSuccessCallback= ((string userId , string token) => {
			Debug.Log("RequestLogin.onSuccess ==> userId: " + userId);
			textUserId = userId;
			textAuthToken = token;
			textAuthMessage = "Success";
		});

		DraneMexSDK.OnRequestLoginDraneMexWithPackageNameFailureCallback OnFailCallback = ((string message) =>{
			textUserId = string.Empty;
			textAuthToken = string.Empty;
			textAuthMessage = message;
		});

		// Same request and handlers as the login button, except that 5 is passed in place of 0.
		DraneMexSDK.RequestLoginDranemexWithPackageName(textPartnerCode, 5, textAction, OnSuccessCallback, OnFailCallback);
	}

	private void OnClickAutoLoginButton(){

		DraneMexSDK.OnRequestLoginDraneMexWithPackageNameSuccessCallback OnSuccessCallback= ((string userId , string token) => {
			Debug.Log("RequestLogin.onSuccess ==> userId: " + userId);
			textUserId = userId;
			textAuthToken = token;
			textAuthMessage = "Success";
		});

		DraneMexSDK.OnRequestLoginDraneMexWithPackageNameFailureCallback OnFailCallback = ((string message) =>{
			textUserId = string.Empty;
			textAuthToken = string.Empty;
			textAuthMessage = message;
		});


		// Takes only the partner code; it does not use textAction or a numeric argument.
		DraneMexSDK.RequestAutoLoginDranemexWithPackageName (textPartnerCode, OnSuccessCallback, OnFailCallback);
	}

	private void OnClickLogoutButton(){

		// Both outcomes clear the user ID and token and show the returned message.
		DraneMexSDK.OnRequestLogoutDraneMexSuccessCallback OnSuccessCallback = ((string message) => {
				Debug.Log("RequestLogout.onSuccess");
				textUserId = string.Empty;
				textAuthToken = string.Empty;
				textAuthMessage = message;
			});

		DraneMexSDK.OnRequestLogoutDraneMexFailureCallback OnFailCallback = ((string message) => {
				textUserId = string.Empty;
				textAuthToken = string.Empty;
				textAuthMessage = message;
			});

		DraneMexSDK.RequestLogoutDraneMex(OnSuccessCallback, OnFailCallback);
	}

	private void OnClickLoginStatus(){
		string message = "Login Status ==> ";
		int loginStatus = DraneMexSDK.getLoginStatus ();
		// Maps 1, 2 and 0 to text; any other value leaves the previous message unchanged.
		switch (loginStatus) {
		case 1:
			textAuthMessage = message + "Logged In";
			break;
		case 2:
			textAuthMessage = message + "Logged out";
			break;
		case 0:
			textAuthMessage = message + "Uninitialized";
			break;
		}
	}

	/// <summary>
	/// On success the returned user ID and token replace the current ones and the message shows
	/// "Bind Success".
	/// </summary>
	private void OnClickBindAccount(){
		DraneMexSDK.OnRequestBindAccountSuccessCallback OnSuccessCallback = ((string userID, string token) => {
			textUserId = userID;
			textAuthToken = token;
			textAuthMessage = "Bind Success";
		});

		DraneMexSDK.OnRequestBindAccountFailureCallback OnFailCallback = ((string message) => {
				textUserId = string.Empty;
				textAuthToken = string.Empty;
				textAuthMessage = message;
			});

		DraneMexSDK.RequestBindAccount (OnSuccessCallback, OnFailCallback);
	}


}
