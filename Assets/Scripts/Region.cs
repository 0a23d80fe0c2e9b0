/// <summary>
/// Abstract base storing a region's RegionName and display name; the subclasses set regionName in
/// their constructors.
/// </summary>
public abstract class Region
{
	protected Region() {}

	public RegionName regionName
	{
		get;
		set;
	}

	public string name
	{
		get;
		set;
	}
}
