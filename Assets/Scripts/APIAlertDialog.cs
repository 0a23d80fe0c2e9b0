// The popup for a failed server call: its code and message, with Confirm or Retry/Cancel.
public static class APIAlertDialog
{
	/// <summary>
	/// Shows a one-button popup. The title comes from the LoadingFailedAndConfirm type, and
	/// ShowConfirmPopup joins the code line and the API message with a newline.
	/// </summary>
	public static void ShowWithConfirmButtonAction(int code, string message, AlertDialog.AnimateFinishedDelegate confirmButtonAction = null)
	{
		DialogMessageUtil.DialogType dialogType = DialogMessageUtil.DialogType.LoadingFailedAndConfirm;
		AlertDialog.ShowConfirmPopup(DialogMessageUtil.GetErrorTitle(dialogType), DialogMessageUtil.GetCodeErrorMessage(code), DialogMessageUtil.GetApiErrorMessage(dialogType, message), confirmButtonAction);
	}

	public static void ShowWithYesNoButtonAction(int code, string message, AlertDialog.AnimateFinishedDelegate retryButtonAction, AlertDialog.AnimateFinishedDelegate cancelButtonAction = null)
	{
		DialogMessageUtil.DialogType dialogType = DialogMessageUtil.DialogType.LoadingFailedAndRetry;
		// ShowYesNoPopup takes a single body string, so the code line and the message are joined
		// here. ShowConfirmPopup does this joining itself.
		string detail = DialogMessageUtil.GetCodeErrorMessage(code) + "\n" + DialogMessageUtil.GetApiErrorMessage(dialogType, message);
		AlertDialog.ShowYesNoPopup(DialogMessageUtil.GetErrorTitle(dialogType), detail, retryButtonAction, cancelButtonAction);
	}

	/// <summary>
	/// Picks one of the two helpers by button type. The Yes/No path gets no retry action, so Yes
	/// only closes the popup.
	/// </summary>
	public static void ShowErrorPopup(int code, string message, DialogButtonType buttonType)
	{
		if (buttonType == DialogButtonType.YesNo)
		{
			ShowWithYesNoButtonAction(code, message, null);
		}
		else
		{
			ShowWithConfirmButtonAction(code, message);
		}
	}
}
