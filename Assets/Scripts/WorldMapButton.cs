/*
 * Sets up one region button on the world map. Start picks the region from the GameObject's name
 * and reads its model. CheckCondition then shows a progress icon and locks or unlocks the button.
 * ChooseMap sends an analytics event and opens the region's level panel through WorldManage.
 */
using UnityEngine;

public class WorldMapButton : MonoBehaviour
{
	private RegionName regionName;
	private RegionGeneral region;
	private RegionGeneral requireRegion;

	public UI2DSprite statusIcon;

	void Start()
	{
		// A name not listed leaves regionName at its default enum value; some names differ from
		// their region, for example SandStage maps to Beach.
		if (gameObject.name == "ForestStage")
		{
			regionName = RegionName.Forest;
		}
		else if (gameObject.name == "DesertStage")
		{
			regionName = RegionName.Desert;
		}
		else if (gameObject.name == "SandStage")
		{
			regionName = RegionName.Beach;
		}
		else if (gameObject.name == "IceStage")
		{
			regionName = RegionName.Ice;
		}
		else if (gameObject.name == "MagmaStage")
		{
			regionName = RegionName.Volcano;
		}
		else if (gameObject.name == "CrystalStage")
		{
			regionName = RegionName.Crystal;
		}
		else if (gameObject.name == "AyothayaStage")
		{
			regionName = RegionName.Ayothaya;
		}

		region = Main.StageManager.modelContainer.GetRegion(regionName);
		CheckCondition();
	}

	public void CheckCondition()
	{
		SetStatus();
		// The button unlocks when player.stages contains the required stage id, or when the region
		// requires none (id 0).
		if (Main.GameManager.player.stages.IsContainsKey(region.requireStageGeneralID) || region.requireStageGeneralID == 0)
		{
			SetUnLockWorldButton();
		}
		else
		{
			SetLockWorldButton();
		}

	}

	public void SetStatus()
	{
		bool doShow = false;
		string icon = string.Empty;
		int stageCountStar = Main.GameManager.player.stages.GetStageCountStar(region.regionName);
		// Each stage allows three stars: with 10 stages, 0 stars shows font_new, 30 or more shows
		// font_success, and anything in between hides the icon.
		int shouldStageCountStar = region.stageGeneralList.Count * 3;
		if (stageCountStar == 0)
		{
			icon = "font_new";
			doShow = true;
		}
		else if (stageCountStar >= shouldStageCountStar)
		{
			icon = "font_success";
			doShow = true;
		}

		statusIcon.enabled = doShow;
		if (doShow)
		{
			statusIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(icon);
		}
	}

	private void SetUnLockWorldButton()
	{
		gameObject.GetComponent<BoxCollider>().enabled = true;
		gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
	}

	private void SetLockWorldButton()
	{
		// For ForestStage, the child ForestStageMap under the world map gets the
		// ForestStageMap_disable sprite. Hiding the icon here overrides SetStatus, which runs
		// first.
		string sprite1Name = gameObject.name + "Map";
		GameObject go = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(MonoInstance<WorldManage>.Instance.worldMap.gameObject, sprite1Name);
		UI2DSprite spr = go.GetComponent<UI2DSprite>();
		spr.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(sprite1Name + "_disable");
		gameObject.GetComponent<BoxCollider>().enabled = false;
		gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
		statusIcon.enabled = false;
	}

	public void ChooseMap()
	{
		Main.AnalyticManager.Send(AnalyticCategory.Region, AnalyticAction.Click_Region, regionName.ToString());
		MonoInstance<WorldManage>.Instance.OpenLevelPanel(regionName);
	}
}
