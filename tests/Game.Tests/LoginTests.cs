/*
 * Exercises the Login scene. AtLogin signs out, waits up to 60 seconds until tap-to-start has a
 * click handler, and sets DRANEMEX_USER_ID to the user that GameFixture.LogIn then signs in as.
 * The tests cover a full sign-in, refusal while the terms box is unticked, banned accounts, the
 * server's status and app version, and the language choice. The master data's server entry and the
 * localization language are shared by the Game collection, so the tests that change them put them
 * back in finally blocks.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class LoginTests
{
	private readonly GameFixture game;

	public LoginTests(GameFixture game)
	{
		this.game = game;
	}

	// The Login scene, signed out, with DraneMex set to the user.
	private static LoginSceneController AtLogin(string userID)
	{
		GameFixture.SignOut();
		// Waiting for onClick ensures the controller has wired its button before any tap is sent.
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Login && LoginSceneController.Instance != null
			&& UIEventListener.Get(LoginSceneController.Instance.tapToStart).onClick != null, 60f));
		System.Environment.SetEnvironmentVariable("DRANEMEX_USER_ID", userID);
		return LoginSceneController.Instance;
	}

	[Fact]
	public void TapToStartSignsInAndFillsTheManagers()
	{
		AtLogin("veteran");
		Assert.Equal(GameManager.Scene.Home, GameFixture.LogIn("veteran"));
		Player player = Main.GameManager.player;
		Assert.Equal("Vera", player.name);
		// Only non-null slots of the first deck count, since empty slots hold null.
		Assert.Equal(3, player.guardians.guardiansDeckList[0].guardiansList.FindAll(g => g != null).Count);
		Assert.Equal(2, Main.NewsManager.news.Count);
		Assert.Single(Main.InAppPurchaseManager.coinList);
		Assert.NotNull(Singleton<GuardianModelContainer>.Instance.GetGuardianByRefID(3));
		Assert.Equal("veteran", Singleton<SaveManager>.Instance.userID);
	}

	[Fact]
	public void StartIsRefusedUntilTheTermsAndPrivacyAreAccepted()
	{
		LoginSceneController login = AtLogin("veteran");
		// One tap unticks the terms box, so start is refused, the scene stays Login and a dialog
		// explains why.
		GameFixture.Tap(login.termCheckBox);
		GameFixture.Tap(login.tapToStart);
		GameFixture.RunUntil(() => false, 2f);
		Assert.Equal(GameManager.Scene.Login, Main.GameManager.onScene);
		Assert.Equal("Please accept the terms of use and the privacy policy.", GameFixture.LastDialog().messageLabel.text);
	}

	[Theory]
	[InlineData("suspended", "This account is suspended until 2030-01-31 00:00:00.")]
	[InlineData("banished", "This account is banned for good.")]
	public void ABannedMemberIsToldWhyAndStaysOut(string userID, string message)
	{
		AtLogin(userID);
		Assert.Equal(GameManager.Scene.Login, GameFixture.LogIn(userID));
		// A refused sign-in leaves no player behind.
		Assert.Null(Main.GameManager.player);
		Assert.Equal(message, GameFixture.LastDialog().messageLabel.text);
	}

	[Theory]
	[InlineData(1, 10004, false)]
	[InlineData(2, 10004, true)]
	[InlineData(0, 10005, false)]
	public void TheServerStatusDecidesWhetherSignInGoesOn(int status, int appVersion, bool signsIn)
	{
		// This is a live reference into the server's master data, so writing status and appVersion
		// changes what the next sign-in sees.
		JToken server = game.Server.Server.MasterData["server"];
		AtLogin("veteran");
		server["status"] = status;
		server["appVersion"] = appVersion;
		try
		{
			// From the data rows: status 1 with version 10004 blocks sign-in, status 2 with 10004
			// lets it through, and status 0 with 10005 blocks it.
			Assert.Equal(signsIn, GameFixture.LogIn("veteran") == GameManager.Scene.Home);
		}
		finally
		{
			// Restored to status 0 and version 10004, the values the other tests sign in with.
			server["status"] = 0;
			server["appVersion"] = 10004;
		}
	}

	[Fact]
	public void TheChosenLanguageIsKeptAndChangesTheTexts()
	{
		LoginSceneController login = AtLogin("veteran");
		GameFixture.Tap(login.changeLanguageButton);
		Assert.True(login.languagePanelCtrl.gameObject.activeSelf);
		try
		{
			UICamera.Notify(login.languagePanelCtrl.transform.Find("Thai").gameObject, "OnClick", null);
			GameFixture.Tap(GameFixture.LastDialog().yesButton);
			GameFixture.RunUntil(() => false, 1f);
			Assert.False(login.languagePanelCtrl.gameObject.activeSelf);
			// The choice is saved under Language with the SET_LANGUAGE flag, and the Thai texts
			// are loaded at once.
			Assert.Equal("Thai", PlayerPrefs.GetString("Language"));
			Assert.True(PlayerPrefsUtil.GetBool("SET_LANGUAGE", false));
			Assert.Equal("ภาษา", Localization.Get("dialog_language_title"));
		}
		finally
		{
			// Set back to English whether or not the asserts pass, so later tests read English
			// texts.
			Localization.language = "English";
		}
	}
}
