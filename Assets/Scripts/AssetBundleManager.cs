using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
	// The game's asset bundles: ID and file, downloaded from the asset bundle folder of the game server.
	private static readonly Dictionary<int, string> BUNDLE_FILES = new Dictionary<int, string>
	{
		{ AssetBundleName.ModelAssetBundle, "model" },
		{ AssetBundleName.PlayerAssetBundle, "player" },
		{ AssetBundleName.ComicAssetBundle, "comic" },
		{ AssetBundleName.EffectAssetBundle, "effect" },
		{ AssetBundleName.EyeAssetBundle, "eye" },
		{ AssetBundleName.HairAssetBundle, "hair" },
		{ AssetBundleName.MouthAssetBundle, "mouth" }
	};

	public AssetBundleModelContainer modelContainer = Singleton<AssetBundleModelContainer>.Instance;

	// Starts every bundle's download; a bundle is usable once its www is done.
	private void Start()
	{
		// Each WWW starts downloading when it is created, so all bundles load side by side from
		// Start.
		Dictionary<int, AssetBundleBeans> bundles = new Dictionary<int, AssetBundleBeans>();
		foreach (KeyValuePair<int, string> file in BUNDLE_FILES)
		{
			// url keeps the file name only, which GetAssetBundleByName compares. The full address
			// is built here.
			bundles[file.Key] = new AssetBundleBeans { id = file.Key, url = file.Value, www = new WWW(Main.API_Config.bundleUrl + file.Value) };
		}
		modelContainer.SetAssetBundleData(bundles);
	}
}
