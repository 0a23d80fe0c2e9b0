public class ModelManager
{
	// The asset bundles of the models, by ID.
	public static class eBundle_Type
	{
		/// <summary>
		/// Model bundles load from the player asset bundle.
		/// </summary>
		public const int Model = AssetBundleName.PlayerAssetBundle;
	}
}
