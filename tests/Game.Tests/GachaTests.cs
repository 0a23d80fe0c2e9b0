/*
 * Tests the Shop's gacha tab: a free magic draw, a guardian draw that summons a new guardian,
 * repeated guardian draws up to a level-up, and refusal of draws the member can't pay for. Open
 * signs in and switches straight to the Shop scene on its gacha tab. Each test compares the
 * server's member record before and after through the fixture's ServerMember or ServerWealth, and
 * checks the panel's labels.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class GachaTests
{
	/// <summary>
	/// The shared collection fixture, used here only to read the server's member record.
	/// </summary>
	readonly GameFixture fixture;

	public GachaTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	// What a purchase changes: money, items, guardians.
	// The Shop scene on its gacha tab.
	static GachaPanel Open(string userID)
	{
		GameFixture.SignIn(userID);
		// onShop is set before ChangeScene, so the Shop opens on the gacha tab.
		Main.GameManager.onShop = GameManager.Shop.Gacha;
		Main.GameManager.ChangeScene(GameManager.Scene.Shop);
		Assert.True(GameFixture.RunUntil(() => ShopController.Instance != null, 10f));
		// Extra frames so the panel's labels are filled before the caller reads them.
		GameFixture.RunUntil(() => false, 1.5f);
		return ShopController.Instance.gachaShopPanel;
	}

	// ShopTimeManager ticks on the clock's seconds.
	static void WaitASecond()
	{
		DateTime until = DateTime.Now.AddSeconds(1.2);
		// The condition uses the wall clock, not game time; 600 is only a generous bound on frames
		// run.
		GameFixture.RunUntil(() => DateTime.Now > until, 600f);
	}

	[Fact]
	public void TheFreeMagicDrawGivesAnItemAndStartsItsCountdown()
	{
		var p = Open("merchant");
		Assert.Equal(new[] { "50,000", "10", "100", "30,000" }, new[] { p.magicCost10.text, p.petCost1.text, p.goldCost10.text, p.mysticCost10.text });
		var before = fixture.ServerMember();
		GameFixture.Tap(p.silver1Btn);
		// The draw is done when the footer shows and its buy-again cost is filled.
		GameFixture.RunUntil(() => p.footerPanel.activeSelf && p.buyAgainCost.text != "", 10f);
		WaitASecond();
		var after = fixture.ServerMember();
		// A free draw leaves coin unchanged but adds one inventory entry and a free-gacha record
		// of the Magic type.
		Assert.Equal((int)before["coin"], (int)after["coin"]);
		Assert.Equal(before["inventory"].Count() + 1, after["inventory"].Count());
		Assert.Contains(after["freeGacha"], f => (int)f["type"] == (int)GachaType.Magic);
		Assert.Equal(1, p.grid.transform.childCount);
		// With the free draw used, the single draw shows its paid price.
		Assert.Equal("5,000", p.magicCost1.text);
		// The countdown must read between five seconds under the full free-draw time and the full
		// time, so it has just started.
		Assert.InRange(TimeSpan.Parse(p.silverLabel.text).TotalSeconds, PGConstants.FREE_MAGIC_GACHA_TIME - 5, PGConstants.FREE_MAGIC_GACHA_TIME);
	}

	[Fact]
	public void TheGuardianDrawBringsSoulStonesAndTheGuardian()
	{
		var p = Open("merchant");
		var before = fixture.ServerMember();
		GameFixture.Tap(p.pet1Btn);
		// The guardian draw asks for confirmation first; the newest dialog's yes button buys it.
		GameFixture.Tap(UnityEngine.Object.FindObjectsOfType<AlertDialog>().Last().yesButton);
		Assert.True(GameFixture.RunUntil(() => p.isLevelUpDialog, 10f));
		var dialog = GameObject.Find("UI Root").transform.Cast<Transform>().First(t => t.name.StartsWith("GuardianLevelUpDialog"));
		// The level-up dialog is closed by its accept button before the footer comes back.
		GameFixture.Tap(MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(dialog.gameObject, "AccepBtn"));
		Assert.True(GameFixture.RunUntil(() => !p.isLevelUpDialog && p.footerPanel.activeSelf, 10f));
		var after = fixture.ServerMember();
		Assert.Equal((int)before["diamond"] - PGConstants.SOULSTONE_GACHA_PURCHASE_PRICE, (int)after["diamond"]);
		// The draw's 10 or 15 soul stones summon the guardian (level 0's maxSoul is 10); the souls over are kept.
		var drawn = after["guardians"].Single(g => !before["guardians"].Any(b => (int)b["refID"] == (int)g["refID"]));
		Assert.Equal(1, (int)drawn["level"]);
		// 10 stones leave 0 over, 15 leave 5, hence the range.
		Assert.InRange((int)drawn["soul"], 0, 5);
		Assert.Equal((int)drawn["soul"], (int)Main.GameManager.player.guardians.guardiansList.First(g => g.refID == (int)drawn["refID"]).soul);
	}

	// Guardian draws until one levels up (Rock Golem, at its last level, only gathers souls): Tide Pup's 10 soul stones fill its
	// level's maxSoul; the level-up dialog, then the Guardians scene shows the new level and the souls over.
	[Fact]
	public void GuardianDrawsLevelUpAGuardianWhoseSoulsFillItsLevel()
	{
		var p = Open("summoner");
		GameObject button = p.pet1Btn;
		// The first draw uses pet1Btn and later ones buyAgainButton; more than 15 draws without a
		// level-up fails the test.
		for (int draw = 0; !p.isLevelUpDialog; draw++)
		{
			Assert.True(draw < 15, "No guardian levelled up.");
			GameFixture.Tap(button);
			GameFixture.Tap(UnityEngine.Object.FindObjectsOfType<AlertDialog>().Last().yesButton);
			// The footer hides as a draw starts, then either the level-up dialog or the footer
			// shows when it ends.
			Assert.True(GameFixture.RunUntil(() => !p.footerPanel.activeSelf, 10f));
			Assert.True(GameFixture.RunUntil(() => p.isLevelUpDialog || p.footerPanel.activeSelf, 10f));
			button = p.buyAgainButton;
		}
		var dialog = GameObject.Find("UI Root").transform.Cast<Transform>().First(t => t.name.StartsWith("GuardianLevelUpDialog")).gameObject;
		GameObjectUtil util = MonoSingleton<GameObjectUtil>.Instance;
		Assert.Equal("GUARDIAN LEVEL UP!", util.FindChildGameObject(util.FindChildGameObject(dialog, "HeadBg"), "Title").GetComponents<UILabel>().Single().text);
		Assert.Equal("LEVEL 2!", util.FindChildGameObject(dialog, "LevelLabel").GetComponents<UILabel>().Single().text);
		GameFixture.Tap(util.FindChildGameObject(dialog, "AccepBtn"));
		Assert.True(GameFixture.RunUntil(() => !p.isLevelUpDialog && p.footerPanel.activeSelf, 10f));

		GuardianSceneController scene = GuardianTests.Open("summoner");
		GameFixture.Tap(scene.guardianThumbGridPanel.GetComponentsInChildren<PetThumbnailProproties>(true).First(t => t.petProperties.name == "Tide Pup").gameObject);
		GameObject info = scene.guardiansInformation.gameObject;
		Assert.Equal("LV.2", util.FindChildGameObject(util.FindChildGameObject(util.FindChildGameObject(info, "GuardianInformation"), "NameBar"), "Level").GetComponents<UILabel>().Single().text);
		// A soul count of 0 over 20 means the stones exactly filled level 1 and level 2 needs 20.
		Assert.Equal("0/20", util.FindChildGameObject(util.FindChildGameObject(info, "SoulBox"), "SoulProgressValue").GetComponents<UILabel>().Single().text);
	}

	[Theory]
	[InlineData("pet1Btn", "dialog_no_diamond")]
	[InlineData("silver10Btn", "dialog_no_coin")]
	public void TooLittleMoneyIsRefusedBeforeTheServer(string button, string dialogTitle)
	{
		var p = Open("pauper");
		var before = fixture.ServerWealth("coin", "diamond", "inventory", "guardians");
		// The button is read by public field name through reflection; a wrong name makes GetField
		// return null and this line throw.
		GameFixture.Tap((GameObject)typeof(GachaPanel).GetField(button).GetValue(p));
		GameFixture.RunUntil(() => false, 1f);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<AlertDialog>(), d => d.titleLabel.text == Localization.Get(dialogTitle));
		// The joined field values match, so the refused tap changed nothing on the server.
		Assert.Equal(before, fixture.ServerWealth("coin", "diamond", "inventory", "guardians"));
	}
}
