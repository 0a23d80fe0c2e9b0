using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Game")]
public class GachaTests
{
	readonly GameFixture fixture;

	public GachaTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	// What a purchase changes: money, items, guardians.
	// The Shop scene on its gacha tab. As it loads, what the scene file holds: the tab buttons' names, each draw button's
	// kind and count, and the item thumb prefab with its parts (a sprite, its borders, stars and caption; no GachaThumb).
	static GachaPanel Open(string userID)
	{
		GameFixture.SignIn(userID);
		Main.GameManager.onShop = GameManager.Shop.Gacha;
		Action<Scene, LoadSceneMode> loaded = null;
		loaded = (scene, mode) =>
		{
			SceneManager.sceneLoaded -= loaded;
			var c = ShopController.Instance;
			c.TravelBtn.name = "TravelButton";
			c.SecretBtn.name = "SecretButton";
			c.GachaBtn.name = "GachaButton";
			var p = c.gachaShopPanel;
			foreach (var (button, type, count) in new[] { (p.silver1Btn, GachaType.Magic, 1), (p.silver10Btn, GachaType.Magic, 10), (p.gold1Btn, GachaType.Gold, 1),
				(p.gold10Btn, GachaType.Gold, 10), (p.pet1Btn, GachaType.Guardian, 1), (p.pet10Btn, GachaType.Guardian, 10), (p.mystic1Btn, GachaType.Mystic, 1), (p.mystic10Btn, GachaType.Mystic, 10) })
			{
				button.GetComponent<GachaButton>().gachaType = type;
				button.GetComponent<GachaButton>().value = count;
			}
			p.gachaItem = new GameObject("GachaItem", typeof(UI2DSprite), typeof(ShopItemCaption), typeof(TweenPosition));
			p.gachaItem.SetActive(false);
			foreach (var (name, part) in new[] { ("Boarder", typeof(UI2DSprite)), ("Boarder 1", typeof(TweenAlpha)), ("StarGrid", typeof(UIGrid)), ("Star1", typeof(UI2DSprite)) })
				new GameObject(name, part).transform.SetParent(p.gachaItem.transform, false);
		};
		SceneManager.sceneLoaded += loaded;
		Main.GameManager.ChangeScene(GameManager.Scene.Shop);
		Assert.True(GameFixture.RunUntil(() => ShopController.Instance != null, 10f));
		GameFixture.RunUntil(() => false, 1.5f);
		return ShopController.Instance.gachaShopPanel;
	}

	// ShopTimeManager ticks on the clock's seconds.
	static void WaitASecond()
	{
		DateTime until = DateTime.Now.AddSeconds(1.2);
		GameFixture.RunUntil(() => DateTime.Now > until, 600f);
	}

	[Fact]
	public void TheFreeMagicDrawGivesAnItemAndStartsItsCountdown()
	{
		var p = Open("merchant");
		Assert.Equal(new[] { "50,000", "10", "100", "30,000" }, new[] { p.magicCost10.text, p.petCost1.text, p.goldCost10.text, p.mysticCost10.text });
		var before = fixture.ServerMember();
		GameFixture.Tap(p.silver1Btn);
		GameFixture.RunUntil(() => p.footerPanel.activeSelf && p.buyAgainCost.text != "", 10f);
		WaitASecond();
		var after = fixture.ServerMember();
		Assert.Equal((int)before["coin"], (int)after["coin"]);
		Assert.Equal(before["inventory"].Count() + 1, after["inventory"].Count());
		Assert.Contains(after["freeGacha"], f => (int)f["type"] == (int)GachaType.Magic);
		Assert.Equal(1, p.grid.transform.childCount);
		Assert.Equal("5,000", p.magicCost1.text);
		Assert.InRange(TimeSpan.Parse(p.silverLabel.text).TotalSeconds, PGConstants.FREE_MAGIC_GACHA_TIME - 5, PGConstants.FREE_MAGIC_GACHA_TIME);
	}

	[Fact]
	public void TheGuardianDrawBringsSoulStonesAndTheGuardian()
	{
		var p = Open("merchant");
		var before = fixture.ServerMember();
		GameFixture.Tap(p.pet1Btn);
		GameFixture.Tap(UnityEngine.Object.FindObjectsOfType<AlertDialog>().Last().yesButton);
		Assert.True(GameFixture.RunUntil(() => p.isLevelUpDialog, 10f));
		var dialog = GameObject.Find("UI Root").transform.Cast<Transform>().First(t => t.name.StartsWith("GuardianLevelUpDialog"));
		GameFixture.Tap(MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(dialog.gameObject, "AccepBtn"));
		Assert.True(GameFixture.RunUntil(() => !p.isLevelUpDialog && p.footerPanel.activeSelf, 10f));
		var after = fixture.ServerMember();
		Assert.Equal((int)before["diamond"] - PGConstants.SOULSTONE_GACHA_PURCHASE_PRICE, (int)after["diamond"]);
		var drawn = after["guardians"].Single(g => !before["guardians"].Any(b => (int)b["refID"] == (int)g["refID"]));
		Assert.InRange((int)drawn["soul"], 10, 15);
		Assert.Equal((int)drawn["soul"], (int)Main.GameManager.player.guardians.guardiansList.First(g => g.refID == (int)drawn["refID"]).soul);
	}

	[Theory]
	[InlineData("pet1Btn", "dialog_no_diamond")]
	[InlineData("silver10Btn", "dialog_no_coin")]
	public void TooLittleMoneyIsRefusedBeforeTheServer(string button, string dialogTitle)
	{
		var p = Open("pauper");
		var before = fixture.ServerWealth("coin", "diamond", "inventory", "guardians");
		GameFixture.Tap((GameObject)typeof(GachaPanel).GetField(button).GetValue(p));
		GameFixture.RunUntil(() => false, 1f);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<AlertDialog>(), d => d.titleLabel.text == Localization.Get(dialogTitle));
		Assert.Equal(before, fixture.ServerWealth("coin", "diamond", "inventory", "guardians"));
	}
}
