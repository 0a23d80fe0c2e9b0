/*
 * Checks the splash scene's timing from a signed-out start: after 3.5 seconds the first logo is
 * up, after 7 the second has replaced it, and Login loads within 5 more.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartTests
{
	private static bool Shown(string logo)
	{
		// Reads the controller's private logo field by name through reflection; a renamed field
		// leaves GetField with null and the test fails.
		FieldInfo field = typeof(SplashSceneController).GetField(logo, BindingFlags.Instance | BindingFlags.NonPublic);
		return ((GameObject)field.GetValue(SplashSceneController.Instance)).activeSelf;
	}

	[Fact]
	public void SplashShowsItsTwoLogosInTurnThenOpensLogin()
	{
		GameFixture.SignOut();
		Main.GameManager.ChangeScene(GameManager.Scene.Splash);
		GameFixture.RunUntil(() => false, 3.5f);
		Assert.Equal(GameManager.Scene.Splash, Main.GameManager.onScene);
		Assert.True(Shown("jalnoRexLogo"));
		Assert.False(Shown("jallalixLogo"));
		GameFixture.RunUntil(() => false, 3.5f);
		Assert.True(Shown("jallalixLogo"));
		Assert.False(Shown("jalnoRexLogo"));
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Login && LoginSceneController.Instance != null, 5f));
	}
}
