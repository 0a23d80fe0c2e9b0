using System.Collections.Generic;

// A yes/no popup that, while the tutorial leads, only lets the player go on.
public static class TutorialAlertDialog
{
	public static void ShowYesNoPopup(string title, string message, AlertDialog.AnimateFinishedDelegate yesAction, AlertDialog.AnimateFinishedDelegate noAction = null)
	{
		if (Main.TutorialManager.IsValidTutorialState())
		{
			// Only a Yes button is shown during the tutorial, so noAction is never called then.
			AlertDialog.ShowDialog(title, message, new List<AlertDialog.ButtonType> { AlertDialog.ButtonType.Yes }, yesAction);
		}
		else
		{
			AlertDialog.ShowYesNoPopup(title, message, yesAction, noAction);
		}
	}
}
