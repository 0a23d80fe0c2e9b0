/*
 * Drives the inbox through Home's News topic and checks each step against the server's copy of the
 * member. Call posts a member method with the client's current memberID and authToken, so it only
 * works after a sign-in. Member reads the member out of member.data's result, and Thumbs lists a
 * grid's active thumbs. QuestTests reuses TapTopic, OpenInbox and Thumbs. OpenInbox taps the
 * topic, then a tab, then runs one second so the grid fills.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class InboxTests
{
	private readonly GameFixture fixture;

	public InboxTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	// The server's answer to a member method called with the client's memberID and authToken.
	public static JObject Call(GameFixture fixture, string method, string fields = "")
	{
		// fields is appended as is, so it must start with '&'; "&x=1" gives
		// "memberID=5&authToken=abc&x=1" for member 5 and token abc.
		return (JObject)fixture.Server.Server.Answer("/api/10000/" + method,
			"memberID=" + (int)Main.GameManager.player.memberID + "&authToken=" + Main.GameManager.authToken + fields);
	}

	// The signed-in member as the server holds it.
	public static JObject Member(GameFixture fixture)
	{
		return (JObject)Call(fixture, "member.data")["result"]["member"];
	}

	public static T[] Thumbs<T>(Component list) where T : Component
	{
		// Only thumbs active in the hierarchy count, so hidden ones never reach the assertions.
		return list.GetComponentsInChildren<T>().Where(t => t.gameObject.activeInHierarchy).ToArray();
	}

	// Taps Home's hot-topic button of that name: on Home, or on the open topic panel's top.
	public static void TapTopic(string button)
	{
		HotTopicManager topics = MonoInstance<HotTopicManager>.Instance;
		// While the topic panel is open its top buttons are searched instead of Home's; an unknown
		// name makes Find return null and .gameObject throw.
		GameObject buttons = topics.hottopicPanel.activeSelf ? topics.topButtonContrainer : HomeSceneController.Instance.buttonContrainer;
		GameFixture.Tap(buttons.transform.Find(button).gameObject);
	}

	// Opens the inbox (the News topic) on one of its tabs.
	public static InboxManager OpenInbox(MonoBehaviour tab)
	{
		TapTopic("NewsToppic");
		GameFixture.Tap(tab.gameObject);
		GameFixture.RunUntil(() => false, 1f);
		return MonoInstance<InboxManager>.Instance;
	}

	[Fact]
	public void InboxShowsTheNewsReadsAndDeletesAMailAndReceivesAGift()
	{
		GameFixture.SignIn("mailer");
		InboxManager inbox = MonoInstance<InboxManager>.Instance;
		OpenInbox(inbox.newsManager);
		Assert.Equal(new[] { "Welcome", "Gacha week" }, Thumbs<InboxNewsThumb>(inbox.grid).Select(n => n.title.text));
		// Before anything is read, the mail tab's counter shows one unread mail.
		Assert.Equal("1", inbox.mailManager.mailCounter.countLabel.text);

		OpenInbox(inbox.mailManager);
		GameFixture.Tap(Thumbs<InboxMailThumb>(inbox.grid).Single().readButton);
		// The read request finishes later, so the server's isRead flag is polled for up to 10
		// seconds.
		Assert.True(GameFixture.RunUntil(() => (bool)Member(fixture)["inbox"]["mail"][0]["isRead"], 10f));
		Assert.Equal("Thanks for playing.", inbox.mailBoxPanel.message.text);
		GameFixture.Tap(inbox.mailBoxPanel.deleteButton);
		Assert.True(GameFixture.RunUntil(() => !Member(fixture)["inbox"]["mail"].Any(), 10f));

		OpenInbox(inbox.giftManager);
		int coin = Main.GameManager.player.playerCoin;
		GameFixture.Tap(Thumbs<InboxGiftThumb>(inbox.grid).Single().acceptButton);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.player.playerCoin == coin + 1000, 10f));
		Assert.Empty(Member(fixture)["inbox"]["gift"]);
		// The coins and the server already agree; this extra second lets the gift grid redraw
		// before it is checked for emptiness.
		GameFixture.RunUntil(() => false, 1f);
		Assert.Empty(Thumbs<InboxGiftThumb>(inbox.grid));
		Assert.True(inbox.noInboxBoard.activeSelf);
	}
}
