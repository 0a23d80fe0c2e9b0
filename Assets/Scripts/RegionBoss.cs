/*
 * Region fixed to RegionName.BossNest, with a stage list that starts null.
 */
using System.Collections.Generic;

public class RegionBoss : Region
{
	public List<StageSpecialBoss> stageList;

	public RegionBoss()
	{
		regionName = RegionName.BossNest;
	}
}
