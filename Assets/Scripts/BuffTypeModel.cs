/// <summary>
/// Pairs a buff type with a path string.
/// </summary>
public class BuffTypeModel
{
	public BuffType buffType;
	public string path;
}
