using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartTests
{
	[Fact]
	public void SplashShowsItsLogosThenOpensLogin()
	{
		Assert.True(GameFixture.RunUntil(() => LoginSceneController.Instance != null, 30f));
		Assert.Equal(GameManager.Scene.Login, Main.GameManager.onScene);
	}
}
