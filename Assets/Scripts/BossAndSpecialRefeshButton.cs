/*
 * Acts as the refresh control inside a level button. Registering copies that button's stage,
 * TriggerRefreshButton shows its refresh price, and a click opens a confirmation only while the
 * level button allows refreshing. Confirming checks diamonds and sends the refresh request. On
 * success the player is updated and the new round count is passed back to the level button.
 * Registration must come first, since every later step reads stageSpecial.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossAndSpecialRefeshButton : MonoBehaviour
{
	public UILabel priceLabel;

	private int _priceToRefresh;

	private StageSpecial stageSpecial;

	private BossAndSpecialLevelButton _buttonHolding;

	private int priceToRefresh
	{
		get
		{
			return _priceToRefresh;
		}
		set
		{
			_priceToRefresh = value;
			// Keeps the price label in step with the stored price.
			priceLabel.text = _priceToRefresh.ToCurrency();
		}
	}

	private BossAndSpecialLevelButton buttonHolding
	{
		get
		{
			return _buttonHolding;
		}
		set
		{
			_buttonHolding = value;
            // Captures the holder's stage reference at registration. If stageHolding is reassigned
            // later, this keeps the old object.
            stageSpecial = _buttonHolding.stageHolding;
		}
	}

	public void RegisterBossAndSpecialLevelButton(BossAndSpecialLevelButton buttonHolding)
	{
		this.buttonHolding = buttonHolding;
	}

	public void SetActiveButton(bool isActive)
	{
		base.gameObject.SetActive(isActive);
	}

	public void TriggerRefreshButton()
	{
		priceToRefresh = stageSpecial.refreshPrice;
	}

	public void OnClick()
	{
		if (buttonHolding.isAllowToRefresh)
		{
			AlertDialog.ShowYesNoPopup(Localization.Get("dialog_special_stage_refresh_title"), Localization.Get("dialog_special_stage_refresh_detail"), ConfirmRefresh);
		}
	}

	public void ConfirmRefresh()
	{
		var diamond = Main.GameManager.player.playerDiamond;
		// For example, with 300 diamonds and a price of 500, the popup receives "500" and "300" in
		// currency format.
		if (diamond >= priceToRefresh)
		{
			OnSubmitRefresh();
		}
		else
		{
			this.ShowPopupNoDiamond(priceToRefresh, (int)diamond);
		}
	}

    public void ShowPopupNoDiamond(int priceDiamond, int playerDiamond)
    {
        PurchaseAlertDialog.Show(
            AlertDialog.DialogType.NoDiamond,
            new List<object> { priceDiamond.ToCurrency(), playerDiamond.ToCurrency() });
    }

    private void OnSubmitRefresh()
    {
        var request = new StageSpecialRefreshRequest(stageSpecial.stageSpecialID,stageSpecial.stageEventID);
        MonoSingleton<StageSpecialAPI>.Instance.StageSpecialRefresh(request, (int code, string message, StageSpecialRefreshData stageSpecialRefreshData) =>
        {
            if (API_Code.CodeIsSuccess(code))
            {
                Main.GameManager.player.UpdatePlayer(stageSpecialRefreshData);
                // The level button's ResetRound then hides this button.
                buttonHolding.SetStageSpecialRefresh(stageSpecialRefreshData.remainRound);
                MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
            }
            else
            {
                //Ask to re-do or use defalult error
                var retryButtonAction = new AlertDialog.AnimateFinishedDelegate(() =>
                {
                    // The retry sends the same request again without re-checking diamonds.
                    OnSubmitRefresh();
                });

                var retryWithOnlyConfirmMessageBox = new System.Action(() =>
                {
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                });

                var handledUsingDefaultAPIHandler = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, retryWithOnlyConfirmMessageBox);
                if (!handledUsingDefaultAPIHandler)
                {
                    APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
                }
            }
        });
    }
}
