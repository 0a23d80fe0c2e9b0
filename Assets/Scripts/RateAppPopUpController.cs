/*
 * Counts calls in PlayerPrefs and shows a rating prompt on every fifth call until the player
 * accepts.
 */
using UnityEngine;

// Asks once, after some won battles, for a rating in the store.
public class RateAppPopUpController : MonoInstance<RateAppPopUpController>
{
	private const string WIN_COUNT_KEY = "RateAppWinCount";
	private const string RATED_KEY = "RateAppDone";
	private const int WIN_COUNT_TO_ASK = 5;

	public void CheckShowPopUp()
	{
		if (PlayerPrefsUtil.GetBool(RATED_KEY))
		{
			return;
		}
		// Each call adds one win, so the counts 5, 10 and 15 prompt. Declining leaves the rated
		// flag unset, so the prompt comes back five wins later.
		int winCount = PlayerPrefsUtil.GetInt(WIN_COUNT_KEY) + 1;
		PlayerPrefsUtil.SetInt(WIN_COUNT_KEY, winCount);
		if (winCount % WIN_COUNT_TO_ASK == 0)
		{
			AlertDialog.ShowYesNoPopup(Localization.Get("dialog_rate_app_title"), Localization.Get("dialog_rate_app_detail"), delegate
			{
				// Once the flag is set, the first check returns early on every later call.
				PlayerPrefsUtil.SetBool(RATED_KEY, true);
				Application.OpenURL(Main.GameManager.player.storeUrl);
			});
		}
	}
}
