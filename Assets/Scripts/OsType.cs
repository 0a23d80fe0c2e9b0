/// <summary>
/// The two device platforms, with fixed integer values.
/// </summary>
public enum OsType
{
	Android = 0,
	IOS = 1
}
