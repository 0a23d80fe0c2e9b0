/*
 * Holds the stage picked for play and its reward list; SetGameSence gives a stage whose region is
 * NullRegion the region Ayothaya before storing it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class GameScene
{
	public Stage stageChoose;
	public List<Reward> rewards;

	public void SetGameSence(Stage stage, List<Reward> rewards)
	{
		if(stage.regionName == RegionName.NullRegion)
		{
			stage.regionName = RegionName.Ayothaya;
		}
		this.rewards = rewards;
		stageChoose = stage;
	}
}
