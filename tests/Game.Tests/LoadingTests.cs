/*
 * Signs in, switches to the Loading scene, and checks after a second that all seven asset bundles
 * show as loaded, that the model bundle holds an AssetBundle, and that the start button reaches
 * Home within five seconds.
 */
using UnityEngine;
using Xunit;

[Collection("Game")]
public class LoadingTests
{
	[Fact]
	public void LoadingShowsTheBundlesProgressThenStartsTheGame()
	{
		GameFixture.SignIn("veteran");
		Main.GameManager.ChangeScene(GameManager.Scene.Loading);
		GameFixture.RunUntil(() => false, 1f);
		AssetBundleManageUI ui = Object.FindObjectOfType<AssetBundleManageUI>();
		int bundles = Main.AssetBundleManager.modelContainer.assetBundleList.Count;
		Assert.Equal(7, bundles);
		Assert.Equal(bundles + "/" + bundles, ui.bundleLabel.text);
		Assert.Equal(1f, ui.loadProgess.value);
		Assert.Equal("Ready", ui.bundleStatusLabel.text);
		Assert.True(Main.AssetBundleManager.modelContainer.GetAssetBundleByID(AssetBundleName.ModelAssetBundle).www.assetBundle != null);
		GameFixture.Tap(ui.startBtn);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Home, 5f));
	}
}
