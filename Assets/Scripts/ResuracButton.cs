/*
 * On click, prices a revive in diamonds and asks the player to confirm. On yes, it revives if the
 * balance covers the price, and otherwise opens the diamond purchase.
 */
using UnityEngine;

public class ResuracButton : MonoBehaviour
{
	void OnClick()
	{
		// The price rises with each round: round 1 costs the begin price, and round 3 costs the
		// begin price plus twice the increase.
		int price = PGConstants.GAMEPLAY_REVIVE_BEGIN_DIAMOND_PRICE + (PGConstants.GAMEPLAY_REVIVE_INCREASE_DIAMOND_PRICE * (GamePlayController.Instance.playerReviveRound - 1));

		AlertDialog.ShowYesNoPopup(Localization.Get("dialog_game_lose_title"),
			string.Format(Localization.Get("dialog_game_lose_detail"), price),
			() =>
			{
				// The balance is checked when yes is pressed, not when the dialog opens.
				if(Main.GameManager.player.playerDiamond >= price)
				{
					GamePlayController.Instance.manageResult.OnSubmitRevive(false);
				}
				else
				{
					GamePlayController.Instance.manageResult.ShowDiamondPurchase(price, (int)Main.GameManager.player.playerDiamond);
				}
			},
			null
		);
	}
}
