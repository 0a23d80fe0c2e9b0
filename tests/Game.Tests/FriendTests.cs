/*
 * Exercises the social features against the live game and its server: the friend list, accepting a
 * pending request, searching by ID and sending a request, gifting, deleting, friend codes, unknown
 * IDs, repeated gifts and bound Facebook friends. UI state is read through SocialFriendAvatar
 * thumbs found by InboxTests.Thumbs. Server state is read by calling API methods through
 * InboxTests.Call and polling until the change shows. All tests share the "Game" collection
 * fixture, so they run one after another on one game session and each starts by signing in.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class FriendTests
{
	private readonly GameFixture fixture;

	public FriendTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	/// <summary>
	/// fields is passed on unchanged, so extra parameters are written with a leading "&amp;", as
	/// the searches do.
	/// </summary>
	private JObject Call(string method, string fields = "")
	{
		return InboxTests.Call(fixture, method, fields);
	}

	private static string[] Names(Component grid)
	{
		// The nameLabel texts of the grid's friend thumbs, in the order Thumbs returns them.
		return InboxTests.Thumbs<SocialFriendAvatar>(grid).Select(a => a.nameLabel.text).ToArray();
	}

	// The last popup's message, then it is answered with the given button.
	public static string AnswerDialog(Func<AlertDialog, GameObject> button)
	{
		// Last() throws when no AlertDialog exists, so this is only called once a dialog is
		// expected.
		AlertDialog dialog = UnityEngine.Object.FindObjectsOfType<AlertDialog>().Last();
		GameFixture.Tap(button(dialog));
		GameFixture.RunUntil(() => false, 1f);
		// The label is read from the same dialog after the tap, so its text stays what was asked.
		return dialog.messageLabel.text;
	}

	// Taps Home's social button as that member: the social scene, with the member's friend data loaded (the found players' list shows SocialFriendAvatar thumbs, as its prefab holds).
	private static SocialSceneController OpenSocial(string userID)
	{
		GameFixture.SignIn(userID);
		GameFixture.Tap(HomeSceneController.Instance.socialBtn);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Social && UnityEngine.Object.FindObjectOfType<SocialSceneController>() != null, 5f));
		// Two more seconds so the scene's friend data has loaded before the caller reads the
		// grids.
		GameFixture.RunUntil(() => false, 2f);
		return UnityEngine.Object.FindObjectOfType<SocialSceneController>();
	}

	// The ID or name typed in the social scene's search field, then its search button.
	private static void Search(SocialSceneController social, string keyword)
	{
		social.searchInput.value = keyword;
		// The button is found by its child name; a renamed button makes Find return null and this
		// line throw.
		GameFixture.Tap(social.transform.Find("SearchButton").gameObject);
	}

	[Fact]
	public void SocialPanelListsAcceptsSearchesRequestsGiftsAndDeletesFriends()
	{
		SocialSceneController social = OpenSocial("friendly");
		FriendListManager list = UnityEngine.Object.FindObjectOfType<FriendListManager>();
		// The "friendly" member starts with Alice as a friend and Bob pending.
		Assert.Equal(new[] { "Alice" }, Names(list.grid));

		GameFixture.Tap(InboxTests.Thumbs<SocialFriendAvatar>(social.pendingGrid).Single(a => a.nameLabel.text == "Bob").acceptButton);
		// Accepting Bob moves him from pending into the list: one name becomes two.
		Assert.True(GameFixture.RunUntil(() => Names(list.grid).Length == 2, 10f));
		Assert.Empty(Names(social.pendingGrid));

		// Vera's ID comes from the server's search, then is typed into the UI search as a player
		// would.
		string veraID = (string)Call("member.friends.search", "&keyword=Vera")["result"]["searchFriends"][0]["id"];
		Search(social, veraID);
		Assert.True(GameFixture.RunUntil(() => Names(social.requestFriendsPopup.scroll.uiGrid).Length == 1, 10f));
		GameFixture.Tap(InboxTests.Thumbs<SocialFriendAvatar>(social.requestFriendsPopup.scroll.uiGrid).Single(a => a.nameLabel.text == "Vera").requestButton);
		// Each poll is a fresh member.friends.data call, waiting until Vera is in the member's
		// outgoing requests.
		Assert.True(GameFixture.RunUntil(() => Call("member.friends.data")["result"]["member"]["request"].Any(f => (string)f["name"] == "Vera"), 10f));

		// Alice's thumb is looked up anew on each call, so a thumb redrawn after the gift is still
		// found.
		Func<SocialFriendAvatar> alice = () => InboxTests.Thumbs<SocialFriendAvatar>(list.grid).Single(a => a.nameLabel.text == "Alice");
		GameFixture.Tap(alice().giftButton);
		Assert.True(GameFixture.RunUntil(() => Call("member.friends.data")["result"]["member"]["friends"]
			.Any(f => (string)f["name"] == "Alice" && ((DateTime)f["energyGiftTimeStamp"]).Year > 2000), 10f));
		GameFixture.RunUntil(() => false, 1f);
		GameFixture.Tap(alice().deleteButton);
		GameFixture.RunUntil(() => false, 1f);
		// Deleting asks for confirmation; the yes button carries it out.
		AnswerDialog(d => d.yesButton);
		Assert.True(GameFixture.RunUntil(() => Names(list.grid).SequenceEqual(new[] { "Bob" }), 10f));

		GameFixture.Tap(MonoInstance<StatusBar>.Instance.backButton.gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Home, 5f));
	}

	[Fact]
	public void AFriendCodeIsRedeemedOnceAndAWrongOneIsRefused()
	{
		GameFixture.SignIn("friendly");
		FriendCodeController friendCode = MonoInstance<FriendCodeController>.Instance;
		// Alice's member ID, as search returns it, serves as her friend code.
		string aliceCode = (string)Call("member.friends.search", "&keyword=Alice")["result"]["searchFriends"][0]["id"];
		GameFixture.Tap(friendCode.friendCodeButton);
		// The wrong code goes first: after a successful redemption the button and panel are
		// hidden, as asserted after the loop.
		foreach (string code in new[] { "nobody", aliceCode })
		{
			friendCode.friendCodeObj.input.value = code;
			GameFixture.Tap(friendCode.friendCodePanel.transform.Find("Redeem").gameObject);
			GameFixture.RunUntil(() => false, 2f);
			// Each answer's message is compared to the localized text for a wrong code or for
			// success.
			Assert.Equal(Localization.Get(code == aliceCode ? "friend_code_success_message" : "friend_code_fail_wrong_code"), AnswerDialog(d => d.confirmButton));
		}
		Assert.True(Main.GameManager.player.isFriendCodeRedeemed);
		Assert.False(friendCode.friendCodeButton.activeSelf);
		Assert.False(friendCode.friendCodePanel.activeSelf);
		// The redemption leaves a "Friend code" gift from Alice in the locally held inbox data.
		Assert.Contains(Singleton<InboxModelContainer>.Instance.TempInboxData.gifts, g => g.title == "Friend code" && g.sender == "Alice");
	}

	[Fact]
	public void AnUnknownIDIsReportedAndASecondGiftTheSameDayIsRefused()
	{
		SocialSceneController social = OpenSocial("veteran");
		Search(social, "999999");
		GameFixture.RunUntil(() => false, 2f);
		Assert.Contains("No member found.", AnswerDialog(d => d.confirmButton));

		Func<SocialFriendAvatar> alice = () => InboxTests.Thumbs<SocialFriendAvatar>(UnityEngine.Object.FindObjectOfType<FriendListManager>().grid).Single(a => a.nameLabel.text == "Alice");
		GameFixture.Tap(alice().giftButton);
		GameFixture.RunUntil(() => false, 2f);
		// The same friend is gifted twice in a row; only the second tap is expected to raise the
		// refusal dialog.
		GameFixture.Tap(alice().giftButton);
		GameFixture.RunUntil(() => false, 2f);
		Assert.Contains("Gift already sent today.", AnswerDialog(d => d.confirmButton));
	}

	[Fact]
	public void FacebookBindingFindsTheFacebookFriendsWhoPlayAndInvitesOthers()
	{
		// Three IDs are given; only two of them end up as found players, Alice and Bob.
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "fb-npc1,fb-npc2,fb-stranger");
		try
		{
			SettingsTests.TapFacebookButton("friendly", "fb-finn");
			// The binding is checked on the server's member record.
			Assert.Equal("fb-finn", (string)InboxTests.Member(fixture)["FBID"]);
			OpenSocial("friendly");
			AddFriendManager addFriend = UnityEngine.Object.FindObjectOfType<AddFriendManager>();
			GameFixture.Tap(addFriend.fbFriendButton);
			Assert.True(GameFixture.RunUntil(() => Singleton<FriendsModelContainer>.Instance.fbFriendsList != null, 10f));
			// Sorted before comparing, so the check doesn't depend on the list's order.
			Assert.Equal(new[] { "Alice", "Bob" }, Singleton<FriendsModelContainer>.Instance.fbFriendsList.Select(f => (string)f.name).OrderBy(n => n));
			GameFixture.Tap(addFriend.fbInviteButton);
			// With a bound account the invite button shows the login panel and hides the other
			// one.
			Assert.True(GameFixture.RunUntil(() => addFriend.loginPanel.activeSelf && !addFriend.nonLoginpanel.activeSelf, 10f));
		}
		finally
		{
			// Cleared even on failure, with a logout, so later tests don't start bound.
			Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", null);
			Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", null);
			Main.FacebookManager.Logout();
		}
	}
}
