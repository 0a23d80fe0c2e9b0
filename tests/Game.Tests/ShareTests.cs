/*
 * Shows a guardian level-up dialog and checks that its Facebook and Line share buttons carry the
 * unlock message and act on it. A handler on Application.logMessageReceived collects log lines so
 * the test can see the share result and the opened URL. FACEBOOK_USER_ID supplies the Facebook
 * user for the share. The finally block removes the handler, clears the variable and logs out of
 * Facebook so later tests start clean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ShareTests
{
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
			// The Line URL carries the message escaped with Uri.EscapeDataString, so spaces and
			// "!" reach it percent-encoded.
			Assert.Equal("line://msg/text/" + Uri.EscapeDataString(message), line.shareUrl);
			Assert.Contains("OpenURL: " + line.storeURl, logs);
		}
		finally
		{
			Application.logMessageReceived -= log;
			Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", null);
			Main.FacebookManager.Logout();
		}
	}
}
