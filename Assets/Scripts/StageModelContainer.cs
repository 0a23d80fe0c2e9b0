/*
 * Holds region and daily stage data for other containers, such as the location lookup, to read.
 */
using System.Collections.Generic;

public class StageModelContainer : Singleton<StageModelContainer> {
	public List<RegionGeneral> regionList { get; private set; }

	public List<StageDaily> stageDailyList { get; private set; }

	/// <summary>
	/// Resets only regionList; stageDailyList keeps its value.
	/// </summary>
	public void Clear() {
		regionList = new List<RegionGeneral>();
	}

	public void SetRegionListData(List<RegionGeneral> regionList) {
		this.regionList = regionList;
	}

	/// <summary>
	/// Searches regions in order and returns a clone of the first stage whose id cast to int equals
	/// refID, else throws KeyNotFoundException.
	/// </summary>
	public StageGeneral GetStageGeneralByRefID(int refID) {
		for (int i = 0; i < this.regionList.Count; i++) {
			var stageGeneral = regionList[i].stageGeneralList.Find(stage => (int) stage.id == refID);
			if (stageGeneral.IsNotNull()) return (StageGeneral) stageGeneral.Clone();
		}
		throw new System.Collections.Generic.KeyNotFoundException("Get stage general by ref id not found id: " + refID + ".");
	}

	public RegionGeneral GetRegion(RegionName regionName) {
		return this.regionList.Find(region => region.regionName == regionName);
	}

	public void SetStageDailyList(List<StageDaily> stageDailyList) {
		this.stageDailyList = stageDailyList;
	}
}
