using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ShareTests
{
	private readonly GameFixture fixture;

	public ShareTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	[Fact]
	public void AGuardianLevelUpIsSharedOnFacebookAndOnLine()
	{
		GameFixture.SignIn("veteran");
		List<string> logs = new List<string>();
		Application.LogCallback log = (text, stack, type) => logs.Add(text);
		Application.logMessageReceived += log;
		Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", "fb-sharer");
		try
		{
			new GuardianLevelUpDialog(1, 1, Main.GuardianManager.modelContainer.GetGuardianLevelByID(1, 2), () => { }).Show(true);
			string name = Main.GuardianManager.modelContainer.GetGuardianByRefID(1).name;
			string message = ShareUtil.GetShareUnlockGuardianMessage(name);
			Assert.Equal("I got the guardian " + name + "!", message);
			ShareFacebookController facebook = UnityEngine.Object.FindObjectsOfType<ShareFacebookController>().Last();
			Assert.Equal(message, facebook.shareMessage);
			GameFixture.Tap(facebook.gameObject);
			Assert.Contains(logs, l => l.StartsWith("Facebook share: {\"postId\""));
			ShareLineController line = UnityEngine.Object.FindObjectsOfType<ShareLineController>().Last();
			GameFixture.Tap(line.gameObject);
			Assert.Equal("line://msg/text/" + message, line.shareUrl);
			Assert.Contains("OpenURL: " + line.storeURl, logs);
		}
		finally
		{
			Application.logMessageReceived -= log;
			Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", null);
			Main.FacebookManager.Logout();
		}
	}

	// Home's event corner after Home is opened with the gacha discount event running for the given time from now.
	private EventButton GachaDiscountButton(TimeSpan length)
	{
		fixture.Server.Server.RunEvent("gachaDiscount", 0.25f, length);
		Main.GameManager.ChangeScene(GameManager.Scene.Home);
		Assert.True(GameFixture.RunUntil(() => Singleton<EventContainer>.Instance.gachaDiscount == (length > TimeSpan.Zero ? 0.25f : 0f), 10f));
		GameFixture.RunUntil(() => false, 1f);
		EventButton button = MonoInstance<EventController>.Instance.GetComponentInChildren<EventButton>(true);
		MonoInstance<EventController>.Instance.Setup();
		return button;
	}

	[Fact]
	public void TheGachaDiscountButtonShowsOnlyWhileItsEventRuns()
	{
		GameFixture.SignIn("veteran");
		EventButton running = GachaDiscountButton(TimeSpan.FromHours(1));
		Assert.True(running.gameObject.activeSelf);
		Assert.Equal("25%", running.discountLabel.text);
		Assert.False(GachaDiscountButton(TimeSpan.Zero).gameObject.activeSelf);
	}
}
