/*
 * Drives the friend-code redemption panel. The input component registers itself here, and
 * submitting copies its text into friendCode before the redeem request is sent behind a loading
 * dialog. On success, the player data and inbox are updated, and the panel closes once the success
 * popup is dismissed. Code 300 shows a wrong-code caution, and other codes offer a retry. Opening
 * or closing the panel also rewires the status bar's purchase buttons and the escape handler, so
 * back navigation leaves the right layer.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public class FriendCodeController : MonoInstance<FriendCodeController>
{
	public string friendCode;
	public FriendCodeInput friendCodeObj;
	public GameObject friendCodeButton;
	public GameObject friendCodePanel;
	public GameObject redeemPanel;
	/// <summary>
	/// Blocks a second request while one is pending; it is cleared as soon as the callback runs,
	/// whatever the result.
	/// </summary>
	private bool isSubmiting = false;

	public UILabel rewardLabel;

	// Use this for initialization
	void Start () {
		UpdateFriendCodeButton();
	}

	public void SubmitFriendCode()
	{
		if(!isSubmiting)
		{
			isSubmiting = true;

			// friendCodeObj must already be set, by RegisterFriendCodeInput or the inspector,
			// before this call.
			friendCodeObj.OnSubmit();

			APILoadingDialog apiLoading = new APILoadingDialog();
			apiLoading.StartAPILoading();

			// The request is built from friendCode after OnSubmit has refreshed it, so these two
			// steps must stay in this order.
			FriendCodeRedeemRequire friendCodeRedeemRequire = new FriendCodeRedeemRequire(friendCode);

			MonoSingleton<FriendAPI>.Instance.FriendCodeRedeem(friendCodeRedeemRequire,
			                                                delegate(int code, string message, FriendCodeRedeemData friendCodeRedeemData)
			{
				isSubmiting = false;

				apiLoading.StopAPILoading();

				if(API_Code.CodeIsSuccess(code))
				{
					Main.AnalyticManager.Send(AnalyticCategory.Friend_Code, AnalyticAction.Redeem_Code);
					Main.GameManager.player.UpdatePlayer(friendCodeRedeemData);

					// The inbox from the redeem response replaces the temporary inbox data before
					// the home inbox label is refreshed from it.
					Singleton<InboxModelContainer>.Instance.TempInboxData = friendCodeRedeemData.inbox;

					MonoInstance<HomeSceneLoadAPI>.Instance.UpdateInboxLabel();
					                      
					// Hides the friend-code button if the updated player is now marked as
					// redeemed.
					this.UpdateFriendCodeButton();

					AlertDialog.ShowSuccessPopup(Localization.Get("friend_code_success_title"), 
					                     Localization.Get("friend_code_success_message"), 
					                             delegate {
						SetFriendCodePanel(false);
					});
				}
				else if (code == 300) {
					// Code 300 is treated as a wrong friend code: it shows a caution popup only,
					// with no retry.
					AlertDialog.ShowCautionPopup(string.Empty, Localization.Get("friend_code_fail_wrong_code"));
				}
				else
				{
					// Any other failure offers a retry that calls SubmitFriendCode again, which
					// re-reads the input.
					this.ShowErrorPopup(code, message, () =>
					{
						SubmitFriendCode();
					});
				}
				              });
		}
	}

	public void RegisterFriendCodeInput(FriendCodeInput friendCodeObj)
	{
		this.friendCodeObj = friendCodeObj;
	}
	
	/// <summary>
	/// Opening sets the reward text and makes escape close this panel. Closing restores the home
	/// escape handler and brings the character to the front. In both cases the purchase buttons are
	/// rewired so that escape follows whichever layer is visible.
	/// </summary>
	public void SetFriendCodePanel(bool isActive)
	{
		if(isActive)
		{
			rewardLabel.text = string.Format(Localization.Get("friend_code_reward"), PGConstants.FRIEND_CODE_REDEEMER_DIAMOND_REWARD);

			// When the purchase back button is clicked while this panel is open, escape is pointed
			// back at closing this panel.
			MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton(delegate (GameObject button) {
				MonoInstance<HomeSceneController>.Instance.keyEscape = () => {
					SetFriendCodePanel(false);
				};
			});
			
			// While the purchase panel is open, escape fires the purchase back button's click
			// listener.
			MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton(delegate (GameObject button) {
				MonoInstance<HomeSceneController>.Instance.keyEscape = () => {
					UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
				};
			});
			
			MonoInstance<HomeSceneController>.Instance.SetCharacterBack();
			
			MonoInstance<HomeSceneController>.Instance.keyEscape = () => {
				SetFriendCodePanel(false);
			};
		}
		else
		{
			// With this panel closed, leaving the purchase panel restores the home escape handler
			// and brings the character to the front.
			MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton(delegate (GameObject button) {
				MonoInstance<HomeSceneController>.Instance.keyEscape = MonoInstance<HomeSceneController>.Instance.HomeOnAndroidBackButton;
				MonoInstance<HomeSceneController>.Instance.SetCharacterFront();
			});
			
			MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton(delegate (GameObject button) {
				MonoInstance<HomeSceneController>.Instance.keyEscape = () => {
					UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
				};
				MonoInstance<HomeSceneController>.Instance.SetCharacterBack();
			});
			
			MonoInstance<HomeSceneController>.Instance.keyEscape = () => {
				MonoInstance<HomeSceneController>.Instance.HomeOnAndroidBackButton();
			};
			
			MonoInstance<HomeSceneController>.Instance.SetCharacterFront();
		}

		friendCodePanel.SetActive(isActive);
	}

	public void UpdateFriendCodeButton()
	{
		// The button shows only while the player has not redeemed a friend code; the flag is cast
		// to bool from its stored type.
		friendCodeButton.SetActive(!(bool)Main.GameManager.player.isFriendCodeRedeemed);
	}

	/// <summary>
	/// Lets the default API code helper handle known codes first, passing it the yes/no retry popup
	/// to show. If the helper returns false, the same popup is shown here directly.
	/// </summary>
	private void ShowErrorPopup(int code, string message, AlertDialog.AnimateFinishedDelegate retryAction)
	{
		AlertDialog.AnimateFinishedDelegate retryButtonAction = retryAction;
		// With a null cancel action, declining triggers nothing further from this class.
		AlertDialog.AnimateFinishedDelegate cancelButtonAction = null;
		
		Action showWithYesNoButtonAction = () =>
		{
			APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, cancelButtonAction);
		};
		
		bool checkCode = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, showWithYesNoButtonAction);
		
		if (checkCode == false)
			APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, cancelButtonAction);
	}
}
