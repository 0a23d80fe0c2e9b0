/*
 * Tests the diamond store's purchases end to end through the UI. BuyDiamonds signs in, opens the
 * status bar's diamond list, buys a package by its store ID, confirms, and lets the game run 1.5
 * seconds. Each test compares the server's record of the member before and after the purchase.
 * StoreStandIn.PayForTests decides whether the store pays. The finally block resets it, so later
 * tests in the shared Game collection see unpaid purchases again.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[Collection("Game")]
public class InAppPurchaseTests
{
	readonly GameFixture fixture;

	public InAppPurchaseTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	// What a purchase changes: money, energy, items.
	// Home's status bar lists the diamond packages of iap.data under its "+"; a tap on one's buy button, then Yes.
	static InAppPurchaseThumb BuyDiamonds(string storeID)
	{
		GameFixture.SignIn("merchant");
		GameFixture.Tap(MonoInstance<StatusBar>.Instance.addDiamondButton.gameObject);
		var thumbs = MonoInstance<StatusBar>.Instance.diamondGrid.GetComponentsInChildren<InAppPurchaseThumb>(true);
		// The list must hold exactly these two packages in this order, so any change to the
		// package list fails here before a purchase starts.
		Assert.Equal(new[] { "diamond_small", "starter_pack" }, thumbs.Select(t => t.iapObject.storeId));
		var thumb = thumbs.First(t => t.iapObject.storeId == storeID);
		GameFixture.Tap(thumb.buyBtn);
		// The confirmation is taken as the last AlertDialog that FindObjectsOfType returns.
		GameFixture.Tap(Object.FindObjectsOfType<AlertDialog>().Last().yesButton);
		// The condition never holds, so the game runs the full 1.5 seconds for the store and
		// server to answer.
		GameFixture.RunUntil(() => false, 1.5f);
		return thumb;
	}

	[Fact]
	public void AnUnpaidStorePurchaseShowsTheFailureAndGivesNothing()
	{
		GameFixture.SignIn("merchant");
		var before = fixture.ServerWealth("coin", "diamond", "energy", "inventory");
		BuyDiamonds("diamond_small");
		var failure = Object.FindObjectsOfType<AlertDialog>().Last();
		Assert.Equal(Localization.Get("in_app_purchase_failed_title"), failure.titleLabel.text);
		Assert.Equal(PurchaseFailureReason.PaymentDeclined.ToString(), failure.messageLabel.text);
		// ServerWealth over the same four fields must be unchanged, so a declined payment grants
		// no money, energy or items.
		Assert.Equal(before, fixture.ServerWealth("coin", "diamond", "energy", "inventory"));
		GameFixture.Tap(failure.confirmButton);
	}

	[Fact]
	public void APaidPackageGivesItsDiamondsAndRewards()
	{
		GameFixture.SignIn("merchant");
		var before = fixture.ServerMember();
		StoreStandIn.PayForTests = true;
		try
		{
			BuyDiamonds("starter_pack");
		}
		finally
		{
			StoreStandIn.PayForTests = false;
		}
		var after = fixture.ServerMember();
		// starter_pack is expected to add 100 diamonds, 5000 coins and two inventory entries; for
		// example, 20 diamonds before must read 120 after.
		Assert.Equal((int)before["diamond"] + 100, (int)after["diamond"]);
		Assert.Equal((int)before["coin"] + 5000, (int)after["coin"]);
		Assert.Equal(before["inventory"].Count() + 2, after["inventory"].Count());
		Assert.Equal((int)after["diamond"], (int)Main.GameManager.player.playerDiamond);
		// The label updates later than the server, so it is polled for up to 5 seconds until it
		// shows the server's diamond count formatted by ToCurrency.
		Assert.True(GameFixture.RunUntil(() => MonoInstance<StatusBar>.Instance.diamondLabel.text == ((int)after["diamond"]).ToCurrency(), 5f));
	}
}
