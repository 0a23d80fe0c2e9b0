/*
 * Holds a region's general stages and finds one by level or by id; each lookup returns the first
 * match in stageGeneralList, or null when none matches.
 */
using System.Collections.Generic;

public class RegionGeneral : Region
{
    public int requireStageGeneralID;
    public List<StageGeneral> stageGeneralList;

    public StageGeneral GetStageByLevel(int level)
    {
        return stageGeneralList.Find((StageGeneral stageGeneral) => { return stageGeneral.level == level; });
    }

    public StageGeneral GetStageGeneralByRefID(int id)
    {
        return stageGeneralList.Find((StageGeneral stageGeneral) => { return stageGeneral.id == id; });
    }
}
