public enum BundleType
{
}
