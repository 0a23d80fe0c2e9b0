/*
 * Holds the region lists for the normal and expert difficulty levels, both set once in the
 * constructor. StageAPI.DataCallback stores only the normal list.
 */
using System.Collections.Generic;

public class StageData
{
    public StageData(List<RegionGeneral> normalDifficultyRegionList,
        List<RegionGeneral> expertDifficultyRegionList)
    {
        this.normalDifficultyRegionList = normalDifficultyRegionList;
        this.expertDifficultyRegionList = expertDifficultyRegionList;
    }

    public List<RegionGeneral> normalDifficultyRegionList { get; private set; }
    public List<RegionGeneral> expertDifficultyRegionList { get; private set; }
}
