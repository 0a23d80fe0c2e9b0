/// <summary>
/// The type of AssetBundleBeans.type. It declares no named values.
/// </summary>
public enum BundleType
{
}
