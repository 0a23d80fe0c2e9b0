using System;

public class CheckDefaultAPIHelper : MonoSingleton<CheckDefaultAPIHelper>
{
	// The shared codes: a bad or expired token sends the player back to sign in; a form the client refused shows its message;
	// the other shared failures show the caller's alert.
	public bool CheckAndHandleDefaultSyncAPICode(int code, string message, Action showAlert)
	{
		// ChangeScene runs only when the popup is closed.
		if (API_Code.CodeIsInvalidAuthToken(code) || API_Code.CodeIsExpiredToken(code))
		{
			AlertDialog.ShowCautionPopup(string.Empty, Localization.Get("api_invalid_auth_token_message"), delegate
			{
				Main.GameManager.ChangeScene(GameManager.Scene.Login);
			});
			return true;
		}
		if (code == API_Code.FORM_VALIDATION_FAILED)
		{
			// The same request would fail the same check again: a dialog that only closes, no retry.
			APIAlertDialog.ShowWithConfirmButtonAction(code, message);
			return true;
		}
		if (code == API_Code.METHOD_NOT_FOUND || code == API_Code.SERVER_ERROR)
		{
			showAlert();
			return true;
		}
		// Any code not listed returns false, and the caller shows its own dialog.
		return false;
	}
}
