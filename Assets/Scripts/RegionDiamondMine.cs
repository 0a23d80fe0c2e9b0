/*
 * Region fixed to RegionName.DiamondMine, with a stage list that starts null.
 */
using System.Collections.Generic;

public class RegionDiamondMine : Region
{
	public List<StageSpecialDiamondMine> stageList;

	public RegionDiamondMine()
	{
		regionName = RegionName.DiamondMine;
	}
}
