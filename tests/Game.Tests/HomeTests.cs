using UnityEngine;
using Xunit;

[Collection("Game")]
public class HomeTests
{
	private readonly GameFixture game;

	public HomeTests(GameFixture game)
	{
		this.game = game;
	}

	private static bool Badge(GameObject button)
	{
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
		Assert.Equal(player.energy.value + "/32", bar.energyLabel.text);
		Assert.Equal(player.playerDiamond.ToString("#,0"), bar.diamondLabel.text);
	}

	[Theory]
	[InlineData(Topics.Quest, "questPanel", "world_quest")]
	[InlineData(Topics.News, "newsPanel", "world_inbox")]
	[InlineData(Topics.Boss, "bossPanel", "wolrd_boss")]
	[InlineData(Topics.Special, "specialPanel", "wolrd_special")]
	public void AHotTopicOpensItsPanel(Topics topic, string panel, string title)
	{
		GameFixture.SignIn("veteran");
		HotTopicManager topics = MonoInstance<HotTopicManager>.Instance;
		topics.ChangePanel(topic);
		GameFixture.RunUntil(() => false, 2f);
		Assert.True(topics.hottopicPanel.activeSelf);
		Assert.True(((GameObject)typeof(HotTopicManager).GetField(panel).GetValue(topics)).activeSelf);
		Assert.Equal(Localization.Get(title), MonoInstance<StatusBar>.Instance.titleLabel.text);
	}

	[Theory]
	[InlineData("WorldButton", GameManager.Scene.World)]
	[InlineData("GuardiansButton", GameManager.Scene.Guardians)]
	[InlineData("InventoryButton", GameManager.Scene.Inventory)]
	[InlineData("SkillButton", GameManager.Scene.Skill)]
	[InlineData("TrainingButton", GameManager.Scene.Training)]
	[InlineData("ShopButton", GameManager.Scene.Shop)]
	[InlineData("FriendsButton", GameManager.Scene.Friends)]
	public void TheFooterButtonsLeadToTheirScenes(string button, GameManager.Scene scene)
	{
		GameFixture.SignIn("veteran");
		HomeSceneController.Instance.ChangeScene(new GameObject(button));
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == scene, 5f));
	}

	[Fact]
	public void EnergyRefillsAsTimePasses()
	{
		GameFixture.SignIn("sleepy");
		Player player = Main.GameManager.player;
		int energy = player.energy.value;
		Assert.True(energy < 30);
		game.Server.Server.AdvanceClock(System.TimeSpan.FromSeconds(35));
		Main.PG_TimeManager.Sync();
		Assert.True(GameFixture.RunUntil(() => player.energy.value > energy, 10f));
		Assert.Equal(player.energy.value + "/30", MonoInstance<StatusBar>.Instance.energyLabel.text);
	}

	[Fact]
	public void TheDaysFirstHomeShowsNewsBadgesAndTheDailyReward()
	{
		GameFixture.SignIn("homebody");
		Main.NewsManager.isInGameShow = false;
		PlayerPrefsUtil.SetString("NewsTimeStamp", "2000-01-01 00:00:00");
		Main.GameManager.ChangeScene(GameManager.Scene.Home);
		GameFixture.RunUntil(() => false, 2f);
		HomeSceneController home = HomeSceneController.Instance;
		NewsPopupController news = MonoInstance<HomeSceneLoadAPI>.Instance.newsController;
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
		DailyLoginThumb today = home.dailyLogInController.objList[0];
		Assert.True(today.stamp.activeSelf);
		Assert.Equal("Day [3DFF00FF]1[-] x500", today.day.text + " " + today.rewardName.text);
		Assert.Equal("3,500", MonoInstance<StatusBar>.Instance.coinLabel.text);
	}
}
