/*
 * Tests the Home scene: its status labels and guardian drawing, hot-topic panels, the navigation
 * buttons, the event corner while a server event runs, energy refilling as the server clock moves,
 * and the day's first news, badges and daily reward. Each test signs in with the fixture, which
 * reopens Home fresh. Server-side state is steered through the fixture's Server object: RunEvent
 * and AdvanceClock. Client-side state is steered by PlayerPrefsUtil and Player fields set directly
 * before Home is reopened.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class HomeTests
{
	/// <summary>
	/// The shared fixture, used to steer the server's events and clock.
	/// </summary>
	private readonly GameFixture game;

	public HomeTests(GameFixture game)
	{
		this.game = game;
	}

	private static bool Badge(GameObject button)
	{
		// A badge counts as shown when the new-icon sprite under the button's "Badge" child is
		// active.
		return button.transform.Find("Badge").GetComponent<NotificationButton>().newIconSprite.gameObject.activeSelf;
	}

	[Fact]
	public void HomeShowsTheMembersNameLevelMoneyAndEnergy()
	{
		GameFixture.SignIn("veteran");
		Player player = Main.GameManager.player;
		StatusBar bar = MonoInstance<StatusBar>.Instance;
		Assert.Equal("NAME: Vera", HomeSceneController.Instance.nameLabel.text);
		Assert.Equal("2", bar.levelLabel.text);
		// The maximum shown for this member is 32.
		Assert.Equal(player.energy.value + "/32", bar.energyLabel.text);
		// The "#,0" format adds thousands separators, so 12345 reads "12,345".
		Assert.Equal(player.playerDiamond.ToString("#,0"), bar.diamondLabel.text);

		// A member whose deck is empty: Home draws no guardian, and draws it once.
		GameFixture.SignIn("merchant");
		HomeSceneLwfController guardians = HomeSceneController.Instance.guardianLwfCtrl;
		// The list is kept by reference so a later redraw that replaced it would fail the Same
		// check.
		System.Collections.Generic.List<Guardians> drawn = guardians.currentGuardianDeck;
		GameFixture.RunUntil(() => false, 0.5f);
		Assert.Empty(drawn);
		Assert.Same(drawn, guardians.currentGuardianDeck);
	}

	// Home's hot-topic buttons open their panels; the special panel's chapter tabs open their stages.
	[Theory]
	[InlineData("QuestToppic", "questPanel", "world_quest", null)]
	[InlineData("NewsToppic", "newsPanel", "world_inbox", null)]
	[InlineData("BossToppic", "bossPanel", "wolrd_boss", null)]
	[InlineData("SpecialToppic", "specialPanel", "wolrd_special", null)]
	[InlineData("SpecialToppic", "specialPanel", "special_stage_diamond_mine_tab_title", "DiamondMine")]
	public void AHotTopicOpensItsPanel(string button, string panel, string title, string chapter)
	{
		GameFixture.SignIn("veteran");
		HotTopicManager topics = MonoInstance<HotTopicManager>.Instance;
		// The button is found by child name under buttonContrainer.
		GameFixture.Tap(HomeSceneController.Instance.buttonContrainer.transform.Find(button).gameObject);
		GameFixture.RunUntil(() => false, 2f);
		if (chapter != null)
		{
			// Only the DiamondMine row taps a chapter tab, then waits for its stages to fill the
			// grid.
			GameFixture.Tap(topics.specialTabCtrl.tabPanel.transform.Find(chapter).gameObject);
			Assert.True(GameFixture.RunUntil(() => topics.specialManage.specialGrid.transform.childCount > 0, 10f));
		}
		Assert.True(topics.hottopicPanel.activeSelf);
		// The panel is read by its field name through reflection.
		GameObject shown = (GameObject)typeof(HotTopicManager).GetField(panel).GetValue(topics);
		Assert.True(shown.activeSelf);
		Assert.Equal(Localization.Get(title), MonoInstance<StatusBar>.Instance.titleLabel.text);
		if (panel == "questPanel" || panel == "newsPanel")
		{
			// The status bar's purchase panel covers the quest or news panel, and its back button brings that one back.
			StatusBar bar = MonoInstance<StatusBar>.Instance;
			GameFixture.Tap(bar.addCoinButton.gameObject);
			Assert.False(shown.activeSelf);
			GameFixture.Tap(bar.purchaseBackButton.gameObject);
			Assert.True(shown.activeSelf);
			// The other of the two panels stays hidden after the back button.
			Assert.False((panel == "newsPanel" ? topics.questPanel : topics.newsPanel).activeSelf);
		}
	}

	// The footer's buttons, and Home's status and training buttons, lead to their scenes.
	[Theory]
	[InlineData("navigationFooterObj/WorldButton", GameManager.Scene.World)]
	[InlineData("navigationFooterObj/GuardiansButton", GameManager.Scene.Guardians)]
	[InlineData("navigationFooterObj/InventoryButton", GameManager.Scene.Inventory)]
	[InlineData("navigationFooterObj/SkillButton", GameManager.Scene.Skill)]
	[InlineData("navigationFooterObj/TrainingButton", GameManager.Scene.Training)]
	[InlineData("navigationFooterObj/ShopButton", GameManager.Scene.Shop)]
	[InlineData("navigationFooterObj/SocialButton", GameManager.Scene.Social)]
	[InlineData("buttonContrainer/StatusButton", GameManager.Scene.Status)]
	[InlineData("buttonContrainer/TrainingButton", GameManager.Scene.Training)]
	public void TheFooterAndHomeButtonsLeadToTheirScenes(string button, GameManager.Scene scene)
	{
		GameFixture.SignIn("veteran");
		// The button path names a child under Home's transform, so the footer and the container
		// buttons are found the same way.
		GameFixture.Tap(HomeSceneController.Instance.transform.Find(button).gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == scene, 5f));
	}

	// Home's event corner shows the gacha discount once Home has loaded the running event, and not after it has ended.
	[Fact]
	public void TheEventCornerShowsTheGachaDiscountWhileItRuns()
	{
		// The event runs for an hour with a 0.25 discount, shown as "25%".
		game.Server.Server.RunEvent("gachaDiscount", 0.25f, System.TimeSpan.FromHours(1));
		try
		{
			GameFixture.SignIn("veteran");
			EventButton discount = MonoInstance<EventController>.Instance.GetComponentsInChildren<EventButton>(true).Single();
			Assert.True(GameFixture.RunUntil(() => discount.gameObject.activeSelf && discount.discountLabel.text == "25%", 10f));
		}
		finally
		{
			// Rerun with a zero duration in finally, so the event ends even if the assertion
			// fails.
			game.Server.Server.RunEvent("gachaDiscount", 0.25f, System.TimeSpan.Zero);
		}
		// A fresh Home reloads the events; the ended one's button must stay inactive for three
		// seconds.
		GameFixture.SignIn("veteran");
		EventButton ended = MonoInstance<EventController>.Instance.GetComponentsInChildren<EventButton>(true).Single();
		Assert.False(GameFixture.RunUntil(() => ended.gameObject.activeSelf, 3f));
	}

	[Fact]
	public void EnergyRefillsAsTimePasses()
	{
		GameFixture.SignIn("sleepy");
		Player player = Main.GameManager.player;
		int energy = player.energy.value;
		// The member must start below 30 so a refill can be seen.
		Assert.True(energy < 30);
		game.Server.Server.AdvanceClock(System.TimeSpan.FromSeconds(35));
		// Sync makes the client pick up the moved server clock.
		Main.PG_TimeManager.Sync();
		Assert.True(GameFixture.RunUntil(() => player.energy.value > energy, 10f));
		Assert.Equal(player.energy.value + "/30", MonoInstance<StatusBar>.Instance.energyLabel.text);
	}

	[Fact]
	public void TheDaysFirstHomeShowsNewsBadgesAndTheDailyReward()
	{
		GameFixture.SignIn("homebody");
		// Both changes make Home show the news popups again when it is reopened.
		Main.NewsManager.isInGameShow = false;
		PlayerPrefsUtil.SetString("NewsTimeStamp", "2000-01-01 00:00:00");
		Main.GameManager.ChangeScene(GameManager.Scene.Home);
		GameFixture.RunUntil(() => false, 2f);
		HomeSceneController home = HomeSceneController.Instance;
		NewsPopupController news = MonoInstance<HomeSceneLoadAPI>.Instance.newsController;
		// The popups come one at a time in this order, each closed before the next is checked.
		foreach (string title in new[] { "Welcome", "Gacha week" })
		{
			Assert.True(news.popup.activeSelf);
			Assert.Equal(title, news.titleLabel.text);
			GameFixture.Tap(news.closeButton);
		}
		Assert.False(news.popup.activeSelf);
		Assert.Equal("2", MonoInstance<HomeSceneLoadAPI>.Instance.inboxButtonController.countLabel.text);
		Assert.True(Badge(home.shopBtn));
		Assert.True(Badge(home.socialBtn));

		GameFixture.Tap(home.buttonContrainer.transform.Find("DailyLoginButton").gameObject);
		GameFixture.RunUntil(() => false, 3f);
		// objList[0] is the first day's thumb; its labels hold the markup as the game sets it.
		DailyLoginThumb today = home.dailyLogInController.objList[0];
		Assert.True(today.stamp.activeSelf);
		Assert.Equal("Day [3DFF00FF]1[-] x500", today.day.text + " " + today.rewardName.text);
		Assert.Equal("3,500", MonoInstance<StatusBar>.Instance.coinLabel.text);

		// Past the seventh day every stamp shows passed, and the close button closes the dialog.
		Main.GameManager.ChangeScene(GameManager.Scene.Home);
		// Waits for a new controller, not the old one still around.
		Assert.True(GameFixture.RunUntil(() => HomeSceneController.Instance != home && HomeSceneController.Instance != null, 10f));
		GameFixture.RunUntil(() => false, 2f);
		DailyLoginController daily = HomeSceneController.Instance.dailyLogInController;
		// Day count and preference are set on the client, so the dialog reopens past the seventh
		// day.
		Main.GameManager.player.dailyLogin.dayCount = 8;
		PlayerPrefsUtil.SetBool("isShowDailyLoginToday", false);
		GameFixture.Tap(HomeSceneController.Instance.buttonContrainer.transform.Find("DailyLoginButton").gameObject);
		GameFixture.RunUntil(() => false, 1f);
		Assert.True(daily.widget.activeSelf);
		Assert.All(daily.objList, day => Assert.True(day.stamp.activeSelf));
		GameFixture.Tap(daily.closeButton);
		GameFixture.RunUntil(() => false, 1f);
		Assert.False(daily.widget.activeSelf);
	}
}
