/// <summary>
/// Game regions by number, where NullRegion (-1) stands for no region.
/// </summary>
public enum RegionName
{
	NullRegion = -1,
	Forest = 0,
	Desert = 1,
	Beach = 2,
	Ice = 3,
	Volcano = 4,
	Crystal = 5,
	Ayothaya = 6,
	BarbelTower = 7,
	DiamondMine = 8,
	BossNest = 9,
	DailyDungeon = 10
}
