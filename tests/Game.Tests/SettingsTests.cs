/*
 * Drives Home's settings panel. OpenSettings signs in, taps the setting button and returns the
 * named button in the settings container. Tap clicks through UICamera.Notify, then runs half a
 * second. ItemCodeTests reuses OpenSettings. TapFacebookButton sets FACEBOOK_USER_ID before
 * tapping the profile page's Facebook button and returns the confirmed dialog's message. The
 * collection shares one game, so tests that switch the language or sign in to Facebook undo it in
 * finally blocks.
 */
using System;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SettingsTests
{
	private readonly GameFixture fixture;

	public SettingsTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	// Home's setting button tapped as the member; the settings' button of that name.
	public static GameObject OpenSettings(string button, string userID = "veteran")
	{
		GameFixture.SignIn(userID);
		HomeSceneController home = HomeSceneController.Instance;
		// Find returns null for a missing child and .gameObject then throws, so a renamed button
		// fails here.
		Tap(home.buttonContrainer.transform.Find("SettingButton").gameObject);
		Assert.True(home.settingManage.settingPanel.activeSelf);
		return home.settingManage.settingContrainer.transform.Find(button).gameObject;
	}

	// The profile page's Facebook button tapped as the member, with that Facebook user signed in to Facebook (null: none); the dialog's message.
	public static string TapFacebookButton(string userID, string facebookUserID)
	{
		Tap(OpenSettings("UserProfile", userID));
		// Passing null removes the variable, which the first call below expects to report no
		// Facebook user.
		Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", facebookUserID);
		Tap(HomeSceneController.Instance.settingManage.profileContrainer.transform.Find("FacebookButton").gameObject);
		GameFixture.RunUntil(() => false, 2f);
		return FriendTests.AnswerDialog(d => d.confirmButton);
	}

	private static void Tap(GameObject button)
	{
		UICamera.Notify(button, "OnClick", null);
		// The condition never holds, so the game always runs the full half second after each
		// click.
		GameFixture.RunUntil(() => false, 0.5f);
	}

	[Fact]
	public void MusicAndSoundTurnOffAndOnAgain()
	{
		GameObject music = OpenSettings("BGM");
		GameObject sound = HomeSceneController.Instance.settingManage.settingContrainer.transform.Find("SFX").gameObject;
		// Each button toggles its setting: the first taps turn both off, the next taps turn them
		// back on.
		Tap(music);
		Tap(sound);
		Assert.False(Main.SoundManager.isBgmEnabled);
		Assert.False(Main.SoundManager.isSfxEnabled);
		Tap(music);
		Tap(sound);
		Assert.True(Main.SoundManager.isBgmEnabled);
		Assert.True(Main.SoundManager.isSfxEnabled);
	}

	[Fact]
	public void LanguageSwitchesAfterTheQuestionAndReloads()
	{
		Tap(OpenSettings("Language"));
		SettingManage settings = HomeSceneController.Instance.settingManage;
		Assert.True(settings.languageContrainer.activeSelf);
		// Back returns from the language list to the settings container, which must show again
		// before Language is reopened.
		Tap(settings.languageContrainer.transform.Find("Back").gameObject);
		Assert.True(settings.settingContrainer.activeSelf);
		Tap(settings.settingContrainer.transform.Find("Language").gameObject);
		Tap(settings.languageContrainer.transform.Find("LanguageButton").gameObject);
		// After the confirmation the game reloads into the Loading scene with Thai as the
		// language.
		GameFixture.Tap(GameFixture.LastDialog().yesButton);
		try
		{
			Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Loading, 5f));
			Assert.Equal("Thai", Localization.language);
		}
		finally
		{
			Localization.language = "English";
		}
	}

	[Fact]
	public void LogoutLeavesForLoginAndForgetsTheUser()
	{
		Tap(OpenSettings("Logout"));
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Login, 5f));
		// Logout clears the player and the saved user ID, so the next sign-in starts fresh.
		Assert.Null(Main.GameManager.player);
		Assert.Equal(string.Empty, Singleton<SaveManager>.Instance.userID);
	}

	[Fact]
	public void BindingKeepsTheBoundAccount()
	{
		Tap(OpenSettings("Binding"));
		// Binding an account that is already bound only reports it and keeps the saved user.
		Assert.Equal("Your account is bound.", GameFixture.LastDialog().messageLabel.text);
		Assert.Equal("veteran", Singleton<SaveManager>.Instance.userID);
	}

	[Fact]
	public void TheProfilesFacebookButtonLogsInOrSaysThereIsNoFacebookUser()
	{
		try
		{
			Assert.Contains("No Facebook user", TapFacebookButton("veteran", null));
			// With no Facebook user the label keeps the login text; after a sign-in it shows the
			// logout text and the server stores the Facebook ID.
			Assert.Equal(Localization.Get("setting_facebook_login"), HomeSceneController.Instance.settingManage.facebookLabel.text);
			Assert.Equal("You are now logged in.", TapFacebookButton("veteran", "fb-vera"));
			Assert.Equal("fb-vera", (string)fixture.ServerMember()["FBID"]);
			Assert.Equal(Localization.Get("setting_facebook_logout"), HomeSceneController.Instance.settingManage.facebookLabel.text);
		}
		finally
		{
			Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", null);
			Main.FacebookManager.Logout();
		}
	}
}
