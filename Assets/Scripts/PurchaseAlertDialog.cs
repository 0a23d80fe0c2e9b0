/*
 * Maps the dialog type to a localized text key and a StatusBar purchase panel. It then shows a
 * yes/no popup whose detail text is filled from the given parameters.
 */
using System.Collections.Generic;

// Tells the player the price is more than the coins, diamonds or energy held and offers the purchase panel.
public static class PurchaseAlertDialog
{
	public static void Show(AlertDialog.DialogType dialogType, List<object> parameters, AlertDialog.AnimateFinishedDelegate closeAction = null, AlertDialog.AnimateFinishedDelegate cancelAction = null)
	{
		string key;
		StatusBar.PurchasePanelType panelType;
		switch (dialogType)
		{
		case AlertDialog.DialogType.NoCoin:
			key = "dialog_no_coin";
			panelType = StatusBar.PurchasePanelType.Coin;
			break;
		case AlertDialog.DialogType.NoEnergy:
			key = "dialog_no_energy";
			panelType = StatusBar.PurchasePanelType.Energy;
			break;
		// Any type other than NoCoin and NoEnergy falls to the diamond texts and panel.
		default:
			key = "dialog_no_diamond";
			panelType = StatusBar.PurchasePanelType.Diamond;
			break;
		}
		// The title comes from key and the detail from key plus "_detail", whose placeholders are
		// filled from parameters in order. Cancel runs cancelAction, or closeAction when no
		// cancelAction is given.
		AlertDialog.ShowYesNoPopup(Localization.Get(key), string.Format(Localization.Get(key + "_detail"), parameters.ToArray()), delegate
		{
			// Yes opens the purchase panel first and then runs closeAction.
			MonoInstance<StatusBar>.Instance.OpenPanel(panelType);
			if (closeAction != null)
			{
				closeAction();
			}
		}, cancelAction ?? closeAction);
	}
}
