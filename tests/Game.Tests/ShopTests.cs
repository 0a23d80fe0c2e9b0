/*
 * Checks the Shop scene and the max wallet API against the server's record of the member. Open
 * sets GameManager.onShop before changing scene, waits for the controller, then runs 1.5 seconds
 * more. Thumb finds an item by name in a panel's grid. Yes accepts the last AlertDialog found and
 * runs 1.5 seconds. Expected coin and diamond changes come from PGConstants prices, so the
 * assertions follow those constants.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ShopTests
{
	readonly GameFixture fixture;

	public ShopTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	// What a purchase changes: money, items, guardians.
	// The Shop scene opened on a tab.
	static ShopController Open(string userID, GameManager.Shop tab)
	{
		GameFixture.SignIn(userID);
		// Set before the scene change so the shop opens on this tab.
		Main.GameManager.onShop = tab;
		Main.GameManager.ChangeScene(GameManager.Scene.Shop);
		Assert.True(GameFixture.RunUntil(() => ShopController.Instance != null, 10f));
		GameFixture.RunUntil(() => false, 1.5f);
		return ShopController.Instance;
	}

	static TravelSecretThumb Thumb(ShopPanel panel, string name)
	{
		// First throws if no thumb of that item name is in the panel's grid.
		return panel.gridd.GetComponentsInChildren<TravelSecretThumb>().First(t => t.item.item.name == name);
	}

	static void Yes()
	{
		GameFixture.Tap(UnityEngine.Object.FindObjectsOfType<AlertDialog>().Last().yesButton);
		GameFixture.RunUntil(() => false, 1.5f);
	}

	[Fact]
	public void BuyingATravelItemPaysItsCoinAndGivesIt()
	{
		var c = Open("merchant", GameManager.Shop.Travel);
		var ore = Thumb(c.travelShopPanel, "Iron Ore");
		var before = fixture.ServerMember();
		GameFixture.Tap(ore.buyButton);
		Yes();
		var after = fixture.ServerMember();
		Assert.Equal((int)before["coin"] - 100, (int)after["coin"]);
		// Entries with refID 1 and type 0 are counted before and after; buying Iron Ore adds
		// exactly one of them and costs 100 coins.
		Assert.Equal(before["inventory"].Count(i => (int)i["refID"] == 1 && (int)i["type"] == 0) + 1, after["inventory"].Count(i => (int)i["refID"] == 1 && (int)i["type"] == 0));
		Assert.Equal((int)after["coin"], (int)Main.GameManager.player.playerCoin);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<AlertDialog>(), d => d.titleLabel.text == Localization.Get("dialog_shop_buy_success_title"));
	}

	[Fact]
	public void TooFewDiamondsAreRefusedBeforeTheServer()
	{
		var c = Open("pauper", GameManager.Shop.Travel);
		// The pauper cannot afford the Iron Sword, so the no-diamond dialog shows and all four
		// server fields stay equal.
		var before = fixture.ServerWealth("coin", "diamond", "inventory", "guardians");
		GameFixture.Tap(Thumb(c.travelShopPanel, "Iron Sword").buyButton);
		Yes();
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<AlertDialog>(), d => d.titleLabel.text == Localization.Get("dialog_no_diamond"));
		Assert.Equal(before, fixture.ServerWealth("coin", "diamond", "inventory", "guardians"));
	}

	[Fact]
	public void UnlockingTheSecretShopAfterATravelRefreshCostsDiamondsAndOpensIt()
	{
		var c = Open("merchant", GameManager.Shop.Travel);
		// After a paid travel refresh the secret shop's unlock still asks.
		GameFixture.Tap(c.refeshBtnTr);
		Yes();
		int diamond = (int)fixture.ServerMember()["diamond"];
		GameFixture.Tap(c.SecretBtn);
		GameFixture.RunUntil(() => false, 1f);
		GameFixture.Tap(c.secretShopPanel.transform.Find("UnlockButton").gameObject);
		Yes();
		// For example, with 500 diamonds after the refresh, the unlock leaves 500 minus
		// SECRET_SHOP_UNLOCK_DIAMOND_PRICE, and the shop type becomes Secret.
		Assert.Equal(diamond - PGConstants.SECRET_SHOP_UNLOCK_DIAMOND_PRICE, (int)fixture.ServerMember()["diamond"]);
		Assert.Equal(ShopType.Secret, c.type);
		Assert.Equal("Rock Golem Soul Stone", c.secretShopPanel.gridd.GetComponentsInChildren<TravelSecretThumb>().First().nameLabel.text);
	}

	[Fact]
	public void RefreshRenewsTheShopForDiamondsAndTheTimersCount()
	{
		var c = Open("merchant", GameManager.Shop.Travel);
		int diamond = (int)fixture.ServerMember()["diamond"];
		GameFixture.Tap(c.refeshBtnTr);
		Yes();
		Assert.Equal(diamond - PGConstants.SHOP_REFRESH_DIAMOND_PRICE, (int)fixture.ServerMember()["diamond"]);
		GameFixture.Tap(c.refeshBtnTr); // the refresh button takes a tap again after a paid refresh
		Yes();
		// Two paid refreshes take twice SHOP_REFRESH_DIAMOND_PRICE from the first reading and
		// leave every travel item unpurchased.
		Assert.Equal(diamond - 2 * PGConstants.SHOP_REFRESH_DIAMOND_PRICE, (int)fixture.ServerMember()["diamond"]);
		Assert.All(c.travelItemList, item => Assert.False(item.purchased));
		var left = TimeSpan.Parse(UnityEngine.Object.FindObjectOfType<ShopRefreshTimer>().GetComponent<UILabel>().text);
		// The timer label counts down to the next midnight of TimeManager.Now; the two-second
		// tolerance absorbs the time since it was drawn.
		Assert.InRange((TimeManager.Now.Date.AddDays(1) - TimeManager.Now - left).TotalSeconds, -2, 2);
		DateTime second = DateTime.Now.AddSeconds(1.2);
		// Waiting until the wall clock is 1.2 seconds past the reading guarantees at least one
		// timer tick before the countdown label is read.
		GameFixture.RunUntil(() => DateTime.Now > second, 600f); // ShopTimeManager ticks on the clock's seconds
		Assert.Equal(Localization.Get("shop_free"), c.travelShopPanel.countdownLabel.text);
	}

	[Theory]
	[InlineData(2, 200)]
	[InlineData(0, MaxWalletMethodPurchase.Code.INVALID_VALUE)]
	public void MaxWalletPurchaseTakesADiamondPerStep(int steps, int expectedCode)
	{
		GameFixture.SignIn("merchant");
		var before = fixture.ServerMember();
		int code = 0;
		// The callback only stores the response code; code stays 0 until it runs, which the wait
		// below relies on.
		MonoSingleton<MaxWalletAPI>.Instance.MaxWalletPurchase(new MaxWalletPurchaseRequest { value = steps }, (c, message, data) => code = c);
		Assert.True(GameFixture.RunUntil(() => code != 0, 10f));
		Assert.Equal(expectedCode, code);
		// With 2 steps and code 200, diamonds fall by 2 × MAX_WALLET_STEP_DIAMOND_PRICE and
		// maxWallet rises by 2 × MAX_WALLET_INCREASE_PER_STEP; 0 steps gets INVALID_VALUE and
		// changes neither.
		Assert.Equal((int)before["diamond"] - (code == 200 ? steps * PGConstants.MAX_WALLET_STEP_DIAMOND_PRICE : 0), (int)fixture.ServerMember()["diamond"]);
		Assert.Equal((int)before["maxWallet"] + (code == 200 ? steps * PGConstants.MAX_WALLET_INCREASE_PER_STEP : 0), (int)fixture.ServerMember()["maxWallet"]);
	}
}
