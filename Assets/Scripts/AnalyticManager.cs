using UnityEngine;

// Analytics is an outside service: the events are logged.
public class AnalyticManager : MonoBehaviour
{
	public void Send(AnalyticCategory category, AnalyticAction action, string label = "")
	{
		Debug.Log("[Analytic] " + category + " / " + action + " / " + label);
	}

	// The kind of play of the chosen stage.
	public AnalyticAction GetAnalyticStageChooseAction()
	{
		Stage stage = Main.GameManager.gameScence.stageChoose;
		// Daily stages are checked first, whatever their region.
		if (stage is StageDaily)
		{
			return AnalyticAction.Play_Daily_Dungeon;
		}
		switch (stage.regionName)
		{
		case RegionName.BarbelTower: return AnalyticAction.Play_Barbel_Tower;
		case RegionName.DiamondMine: return AnalyticAction.Play_Diamond_Mine;
		case RegionName.BossNest: return AnalyticAction.Play_Boss_Nest;
		// Any other region counts as a plain stage.
		default: return AnalyticAction.Play_Stage;
		}
	}

	// "<region> <stage name>" of the chosen stage.
	public string GetAnalyticStageChooseString()
	{
		Stage stage = Main.GameManager.gameScence.stageChoose;
		// The region enum's name, a space, then the stage name.
		return stage.regionName + " " + stage.stageName;
	}
}
