/*
 * Start hides the start button and wires it to open Home once a character exists, otherwise
 * CreateNew. It then starts ShowProgress. That coroutine checks every frame, counts the finished
 * bundle downloads and names the first unfinished one. Once all are done it shows the button.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The loading scene: the progress of the asset bundles that AssetBundleManager fetches, then the start button into the game.
public class LoadingSceneController : SceneInstance<LoadingSceneController>
{
	private AssetBundleManageUI ui;

	protected override void Start()
	{
		base.Start();
		ui = FindObjectOfType<AssetBundleManageUI>();
		ui.SetActiveStartBtn(false);
		ui.SetActiveBundleContainer(true);
		UIEventListener.Get(ui.startBtn).onClick = delegate
		{
			Main.GameManager.ChangeScene(Main.GameManager.player.isCreatedCharacter ? GameManager.Scene.Home : GameManager.Scene.CreateNew);
		};
		StartCoroutine(ShowProgress());
	}

	private IEnumerator ShowProgress()
	{
		List<AssetBundleBeans> bundles = Main.AssetBundleManager.modelContainer.assetBundleList;
		int done;
		do
		{
			done = bundles.Count(bundle => bundle.www.isDone);
			AssetBundleBeans loading = bundles.FirstOrDefault(bundle => !bundle.www.isDone);
			ui.SetBundleLabel(bundles.Count, done);
			// E.g. 3 of 12 bundles done fills the bar to 0.25.
			ui.SetProgessBar((float)done / bundles.Count);
			ui.SetBundleNameLabel(loading != null ? loading.url : string.Empty);
			ui.SetBundleStatusLabel(Localization.Get(loading != null ? "loading_bundle_downloading" : "loading_bundle_complete"));
			yield return null;
		}
		while (done < bundles.Count);
		ui.SetActiveStartBtn(true);
	}
}
