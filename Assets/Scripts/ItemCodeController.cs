/*
 * Runs the item-code panel. SubmitItemCode takes the typed code from the registered ItemCodeInput
 * and sends it through ItemCodeAPI behind a loading dialog. On success, it stores the returned
 * inbox data, refreshes the home inbox count and closes the panel after a success popup.
 * SetItemCodePanel shows or hides the panel and rewires the home scene's keyEscape delegate and
 * the status bar purchase buttons, so the back key closes whichever layer is on top. ItemCodeInput
 * registers itself in its own Start, which has to happen before a submit.
 */
using UnityEngine;
using System;

public class ItemCodeController : MonoInstance<ItemCodeController> {
	/*Referene*/
	public string itemCode;
	public ItemCodeInput itemCodeObj;
	public GameObject itemCodePanel;
	public GameObject redeemPanel;

	private bool isSubmiting = false;

	void Start () {
		SetItemCodePanel(false);
	}

	#region Setup Feature
	public void SubmitItemCode () {
		// Repeated taps are ignored while a request is in flight. The callback clears the flag on
		// every outcome, so the retry actions below can submit again.
		if (!isSubmiting) {
			isSubmiting = true;
			// Copies the stripped input text into itemCode before the request is built.
			itemCodeObj.OnSubmit();

			Debug.Log("itemCode :: " + itemCode);
			APILoadingDialog apiLoading = new APILoadingDialog();
			apiLoading.StartAPILoading();
			var require = new ItemCodeRedeemRequire { itemCode = itemCode };
			MonoSingleton<ItemCodeAPI>.Instance.Redeem(require, (code, message, itemCodeRedeemData) => {
				isSubmiting = false;
				apiLoading.StopAPILoading();
				if (API_Code.CodeIsSuccess(code)) {
					Singleton<InboxModelContainer>.Instance.TempInboxData = itemCodeRedeemData.inbox;
					// google analytic
					Main.AnalyticManager.Send(AnalyticCategory.Item_Code, AnalyticAction.Redeem_Code, string.Empty);

					// update inbox count label
					MonoInstance<HomeSceneLoadAPI>.Instance.UpdateInboxLabel();

					AlertDialog.ShowSuccessPopup(Localization.Get("item_code_success_title"), Localization.Get("item_code_success_message"), ClosePanel);
				} else if (code == 300) {
					AlertDialog.ShowCautionPopup(string.Empty, Localization.Get("item_code_fail_wrong_code"));
				} else if (code == 302) {
					AlertDialog.ShowCautionPopup(string.Empty, Localization.Get("item_code_fail_redeemed_code"));
				} else if (code == 301) {
					AlertDialog.ShowCautionPopup(string.Empty, Localization.Get("item_code_fail_expire_code"));
				} else {
					AlertDialog.AnimateFinishedDelegate retryButtonAction = () => {
						SubmitItemCode();
					};
					Action showDefaultErrorAlertDialog = () => {
						APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
					};
					// Common codes go to the shared helper, which gets a confirm dialog with retry
					// as its fallback. Codes it does not handle get a yes/no dialog with the same
					// retry.
					var handledDefaultCode = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, showDefaultErrorAlertDialog);
					if (!handledDefaultCode) {
						APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
					}
				}
			});
		}
	}
	#endregion

	public void RegisterItemCodeInput (ItemCodeInput itemCodeObj) {
		this.itemCodeObj = itemCodeObj;
	}

	#region SceneFader delegate
	void ClosePanel () {
		SetItemCodePanel(false);
	}
	#endregion

	public void SetItemCodePanel (bool isActive) {
		itemCodePanel.SetActive(isActive);
		if (isActive) {
			#region Core
			// While the panel is open, coming back from the purchase panel makes the back key
			// close this panel.
			MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton((GameObject button) => {
				MonoInstance<HomeSceneController>.Instance.keyEscape = ClosePanel;
			});
			MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((GameObject button) => {
				MonoInstance<HomeSceneController>.Instance.keyEscape = delegate() {
					GameObject purchaseBackObj = MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject;
					UIEventListener.Get(purchaseBackObj).onClick.Invoke(purchaseBackObj);
				};
			});
			#endregion
			MonoInstance<HomeSceneController>.Instance.SetCharacterBack();
			// Set after the button wiring, so the back key closes this panel immediately.
			MonoInstance<HomeSceneController>.Instance.keyEscape = ClosePanel;
		} else {
			#region Core
			// After closing, both the back key and returning from the purchase panel lead to
			// closing the settings panel through settingManage.
			MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton((GameObject button) => {
				MonoInstance<HomeSceneController>.Instance.keyEscape = delegate () {
					MonoInstance<HomeSceneController>.Instance.settingManage.SetSettingPanel(false);
				};
			});
			MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((GameObject button) => {
				MonoInstance<HomeSceneController>.Instance.keyEscape = delegate() {
					GameObject purchaseBackObj = MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject;
					UIEventListener.Get(purchaseBackObj).onClick.Invoke(purchaseBackObj);
				};
			});
			#endregion
			MonoInstance<HomeSceneController>.Instance.SetCharacterBack();
			MonoInstance<HomeSceneController>.Instance.keyEscape = delegate() {
				MonoInstance<HomeSceneController>.Instance.settingManage.SetSettingPanel(false);
			};
		}
	}
}
