// The texts of the popups that report a failed server call.
public static class DialogMessageUtil
{
	public enum DialogType
	{
		LoadingFailedAndConfirm,
		LoadingFailedAndRetry
	}

	/// <summary>
	/// Retry dialogs get the retry title, and every other type gets the error title.
	/// </summary>
	public static string GetErrorTitle(DialogType dialogType)
	{
		return Localization.Get(dialogType == DialogType.LoadingFailedAndRetry ? "dialog_api_retry_title" : "dialog_api_error_title");
	}

	/// <summary>
	/// Puts the code into the localized template's {0} slot.
	/// </summary>
	public static string GetCodeErrorMessage(int code)
	{
		return string.Format(Localization.Get("dialog_api_error_code"), code);
	}

	/// <summary>
	/// Only retry dialogs get the retry detail, added on a new line; the confirm type returns the
	/// message unchanged.
	/// </summary>
	public static string GetApiErrorMessage(DialogType dialogType, string message)
	{
		return dialogType == DialogType.LoadingFailedAndRetry ? message + "\n" + Localization.Get("dialog_api_retry_detail") : message;
	}
}
