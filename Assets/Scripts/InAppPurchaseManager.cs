/*
 * Only diamond packages go through the store via InAppPurchaser; the other types go straight to
 * the server with an empty transaction ID. Both paths end in SubmitPurchase, which shows a loading
 * dialog and posts the package ID, OS billing type and transaction ID. On success it updates the
 * player and runs the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

// The shop's packages: diamonds are bought in the store, coins and energy with diamonds; the server gives what was bought.
public class InAppPurchaseManager : MonoBehaviour
{
	public List<InAppPurchaseObject> coinList;

	public List<InAppPurchaseObject> diamondList;

	public List<InAppPurchaseObject> energyList;

	private InAppPurchaser purchaser;

	// The store's products: the diamond packages (the store keeps the first purchaser as its listener).
	public void InitInAppStoreProduct()
	{
		// Makes the purchaser only once; Purchase relies on this having run first for diamond
		// packages.
		if (purchaser != null)
		{
			return;
		}
		// Only the diamond list is registered with the store.
		purchaser = new InAppPurchaser(diamondList);
		purchaser.onProcessPurchaseCallback = OnProcessPurchase;
		purchaser.onPurchaseFailedCallback = delegate(Product product, PurchaseFailureReason failureReason)
		{
			AlertDialog.ShowCautionPopup(Localization.Get("in_app_purchase_failed_title"), failureReason.ToString());
		};
		purchaser.onBuyProductFailCallback = delegate(string message)
		{
			AlertDialog.ShowCautionPopup(Localization.Get("in_app_purchase_failed_title"), message);
		};
	}

	public void Purchase(InAppPurchaseObject iapObject, Action callback)
	{
		if (iapObject.type == InAppPurchaseObject.PurchaseType.Diamond)
		{
			purchaser.BuyConsumable(iapObject, callback);
		}
		else
		{
			SubmitPurchase(iapObject, string.Empty, callback);
		}
	}

	private void OnProcessPurchase(PurchaseEventArgs args, InAppPurchaseObject iapObject, Action callback)
	{
		// Runs once the store has processed a purchase, passing its transaction ID on to the
		// server.
		SubmitPurchase(iapObject, args.purchasedProduct.transactionID, callback);
	}

	private void SubmitPurchase(InAppPurchaseObject iapObject, string transactionID, Action callback)
	{
		APILoadingDialog apiLoading = new APILoadingDialog();
		apiLoading.StartAPILoading();
		InAppPurchaseRequire require = new InAppPurchaseRequire
		{
			inAppPurchaseID = iapObject.id,
			billingTypeID = (int)PGConstants.GetOsType(),
			transactionID = transactionID
		};
		MonoSingleton<InAppPurchaseAPI>.Instance.Purchase(require, delegate(int code, string message, InAppPurchaseResult result)
		{
			// The loading dialog closes on either outcome; on failure an error dialog shows and
			// the caller's callback is not run.
			apiLoading.StopAPILoading();
			if (API_Code.CodeIsSuccess(code))
			{
				Main.GameManager.player.UpdatePlayer(result);
				callback();
			}
			else
			{
				APIAlertDialog.ShowWithConfirmButtonAction(code, message);
			}
		});
	}
}
