/*
 * Holds the player's stage progress: general stages in a list with an id-keyed dictionary, plus
 * lists of special, boss and daily stages. SetPlayerStageList builds the dictionary, so
 * IsContainsKey needs it called first.
 */
using System.Collections.Generic;
using System.Linq;

public class PlayerStages
{
    public List<StageGeneral> stageGeneralList { get; set; }
	public Dictionary<int,StageGeneral> stageDictionary { get; set; }

    public List<StageSpecialDiamondMine> stageSpecialDiamondMineList { get; set; }
    public List<StageSpecialBarbelTower> stageSpecialBarbelTowerList { get; set; }
    public List<StageSpecialBoss> stageSpecialBossList { get; set; }

    public List<PlayerStageDaily> playerStageDailyList { get; set; }

    public void SetPlayerStageList(List<StageGeneral> stageGeneralList)
	{
        this.stageGeneralList = stageGeneralList;
        // ToDictionary throws if two stages share an id.
        stageDictionary = stageGeneralList.ToDictionary(stageGeneral => (int)stageGeneral.id);
    }
    
	public bool IsContainsKey(int id)
	{
		return stageDictionary.ContainsKey(id);
	}

    public List<StageSpecial> GetDiamondMineStageList()
    {
        // Cast builds a new list typed as the base StageSpecial, so adding to the result does not
        // change the stored list.
        return stageSpecialDiamondMineList.Cast<StageSpecial>().ToList();
    }

    public List<StageSpecial> GetBarbelStageList()
    {
        return stageSpecialBarbelTowerList.Cast<StageSpecial>().ToList();
    }

    public List<StageSpecialBoss> GetStageBossList()
    {
        return stageSpecialBossList;
    }

    public List<PlayerStageDaily> GetPlayerStageDailyList()
    {
        return playerStageDailyList;
    }

    public int GetStageCountStar(RegionName regionName)
    {
        int count = 0;
        // Sums the star values of every general stage in the given region.
        stageGeneralList.ForEach(stage =>
        {
            if(stage.regionName == regionName)
            {
                count += stage.star;
            }
        });

        return count;
    }
}
