/*
 * Checks daily quests and achievements from Home's Quest topic as the quester account. Quest
 * reopens the panel, picks the daily or achievement tab, and returns the single active thumb with
 * that name, so every reading comes from a freshly opened panel. The first test claims a finished
 * daily quest, accepts an inbox gift to finish another, and claims the achievement that gift
 * advanced. The second buys a gacha straight through ShopAPI and waits for the achievement banner
 * to appear and then close.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class QuestTests
{
	// Opens the quest panel (the Quest topic of Home) on the given tab; its thumbs by quest name.
	private static QuestThumb Quest(string name, bool achievements)
	{
		InboxTests.TapTopic("QuestToppic");
		GameFixture.RunUntil(() => false, 1f);
		// Single throws unless the quest panel carries exactly one QuestTabController.
		QuestTabController tabs = MonoInstance<HotTopicManager>.Instance.questPanel.GetComponents<QuestTabController>().Single();
		GameFixture.Tap(achievements ? tabs.achievementButton : tabs.dailyQuestButton);
		return InboxTests.Thumbs<QuestThumb>(tabs.questDisplay.grid).Single(q => q.nameLabel.text == name);
	}

	[Fact]
	public void DailyQuestAndAchievementProgressAndAreClaimed()
	{
		GameFixture.SignIn("quester");
		Assert.Equal("0/1", Quest("Daily Gift", false).valueLabel.text);
		Assert.False(Quest("Daily Gift", false).claimButton.activeSelf);
		QuestThumb visit = Quest("Daily Visit", false);
		Assert.True(visit.claimButton.activeSelf);
		int coin = Main.GameManager.player.playerCoin;
		GameFixture.Tap(visit.claimButton);
		// Claiming Daily Visit pays 100 coins, and its claim button then hides.
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.player.playerCoin == coin + 100, 10f));
		Assert.False(Quest("Daily Visit", false).claimButton.activeSelf);

		InboxManager inbox = MonoInstance<InboxManager>.Instance;
		InboxTests.OpenInbox(inbox.giftManager);
		GameFixture.Tap(InboxTests.Thumbs<InboxGiftThumb>(inbox.grid).Single().acceptButton);
		GameFixture.RunUntil(() => false, 2f);
		// Accepting the inbox gift takes Daily Gift from 0/1 to 1/1 and raises Gift Collector to
		// 1.
		Assert.Equal("1/1", Quest("Daily Gift", false).valueLabel.text);
		QuestThumb collector = Quest("Gift Collector", true);
		Assert.Equal("1", collector.valueLabel.text);
		int diamond = Main.GameManager.player.playerDiamond;
		GameFixture.Tap(collector.claimButton);
		// The Gift Collector claim is expected to pay 5 diamonds.
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.player.playerDiamond == diamond + 5, 10f));
		Assert.False(Quest("Gift Collector", true).claimButton.activeSelf);
	}

	[Fact]
	public void AGachaUnlocksAnAchievementAndItsBannerShowsThenCloses()
	{
		GameFixture.SignIn("quester");
		bool closed = false;
		MonoSingleton<ShopAPI>.Instance.GachaPurchase(new GachaPurchaseRequire { type = GachaType.Gold, time = 1 },
			(code, message, purchaseData) => Main.AchievementManager.CheckShowBanner(purchaseData.unlockedAchievements, () => closed = true));
		Assert.True(GameFixture.RunUntil(() => Object.FindObjectsOfType<UILabel>().Any(l => l.text == "Lucky Draw Lv.1"), 10f));
		Assert.True(GameFixture.RunUntil(() => closed, 10f));
		Assert.DoesNotContain(Object.FindObjectsOfType<UILabel>(), l => l.text == "Lucky Draw Lv.1");
	}
}
