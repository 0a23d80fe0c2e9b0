/*
 * A Facebook login/logout toggle. Its child label shows the login or logout text for the current
 * session, and a click runs the Facebook login check. Either outcome refreshes the label
 * afterwards.
 */
using UnityEngine;
using System;

public class FacebookLoginButton : MonoBehaviour {
	void Start ()
	{
		UpdateFacebookButton();
	}
	
	void UpdateFacebookButton()
	{
		UILabel facebookLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Label").GetComponent<UILabel>();

		facebookLabel.text = Localization.Get("setting_facebook_" 
			+ (Main.FacebookManager.isLoggedIn ? "logout" : "login"));
	}
	
	void OnClick()
	{
		CallLoginFacebook();
	}

	void CallLoginFacebook()
	{
		// Title and message are picked from the login state before the call, because that state
		// may differ by the time the callback runs.
		string title = Main.FacebookManager.isLoggedIn ? "LOGOUT SUCCSSS" : "LOGIN SUCCSSS";
		string message = Main.FacebookManager.isLoggedIn ? "You are now logged out." : "You are now logged in.";
		Action onDone = () =>
		{
			AlertDialog.ShowSuccessPopup(title, message);
			
			UpdateFacebookButton();
		};
		
		Action<Exception> onFail = (e) =>
		{
			FacebookException fbe = (FacebookException)e;
			APIAlertDialog.ShowErrorPopup(fbe.Code, fbe.Message, DialogButtonType.Confirm);
			
			UpdateFacebookButton();
			
			return;
		};
		
		MonoSingleton<FacebookAPI>.Instance.CheckFacebookLogin()
			.Done(onDone, onFail);
	}
}
