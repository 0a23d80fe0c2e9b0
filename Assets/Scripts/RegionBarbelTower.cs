/*
 * Region fixed to RegionName.BarbelTower, with a stage list that starts null.
 */
using System.Collections.Generic;

public class RegionBarbelTower : Region
{
	public List<StageSpecialBarbelTower> stageList;

	public RegionBarbelTower()
	{
		regionName = RegionName.BarbelTower;
	}
}
