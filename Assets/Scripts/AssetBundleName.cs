// The IDs of the game's asset bundles that the scripts name.
public static class AssetBundleName
{
	/// <summary>
	/// These values are the IDs passed to GetAssetBundleByID.
	/// </summary>
	public const int ModelAssetBundle = 0;
	public const int PlayerAssetBundle = 1;
	/// <summary>
	/// ComicLWF loads its comic data from bundle ID 8.
	/// </summary>
	public const int ComicAssetBundle = 8;
	public const int EffectAssetBundle = 9;
	public const int EyeAssetBundle = 27;
	public const int HairAssetBundle = 28;
	public const int MouthAssetBundle = 30;
}
