/*
 * Fills a scrolling grid with buttons for the special stages of a chosen region. SetSpecialStage
 * shows a loader, disables the scroll panel and picks the stage list; the daily dungeon is handed
 * to HotTopicManager instead. Both Create methods clear the grid, toggle the no-event caution, add
 * one button per stage and reposition the grid. The scroll panel is re-enabled once the loader
 * stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialLevelManage : MonoBehaviour {
	public delegate void OnChooseChapter(string name);
	/// <summary>
	/// SpecialStageTap components subscribe to this and invoke it with the tapped object's name.
	/// </summary>
	public OnChooseChapter onChooseChapter;
	public UIGrid specialGrid;
	public GameObject specialLevelPrefab;
	public UIScrollBar scrollBar;
	public UIScrollView scrollView;
	public GameObject dontHaveEventCaution;
	public MiniLoading miniLoad;

	// Use this for initialization
	void Start () {
		specialLevelPrefab = Resources.Load("Prefabs/SpecialLevelButton") as GameObject;
		MonoInstance<HotTopicManager>.Instance.RegisterSpecialManage(this);
	}

	public void SetSpecialStage(RegionName name)
	{
		MonoInstance<HotTopicManager>.Instance.SetBackButtonOnStageChapter();
		miniLoad.StartLoad();
		// The panel stays disabled until the loader's stop callback in ShowScrollView re-enables
		// it.
		scrollView.GetComponent<UIPanel> ().enabled = false;
		List<StageSpecial> stageList = new List<StageSpecial>();


		switch( name )
		{
		case RegionName.BarbelTower:
			stageList = Main.GameManager.player.stages.GetBarbelStageList();
			break;
		case RegionName.DiamondMine:
			stageList = Main.GameManager.player.stages.GetDiamondMineStageList();
			break;
		case RegionName.DailyDungeon:
			// Daily stages go through HotTopicManager, so this returns before CreateSpecialPanel.
			MonoInstance<HotTopicManager>.Instance.LoadStageDaily();
			return;
		// Unrecognised regions fall back to the diamond mine list.
		default:
			stageList = Main.GameManager.player.stages.GetDiamondMineStageList();
			break;
		}

		CreateSpecialPanel(stageList);
	}

	public void CreateSpecialPanel(List<StageSpecial> stageList)
	{
		MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(specialGrid.gameObject);

		// An empty list shows the no-event caution instead of buttons.
		dontHaveEventCaution.SetActive(stageList.Count == 0 );

		stageList.ForEach (stage => {
			// Each coroutine adds its button before its first yield, so all buttons exist by the
			// time ShowScrollView runs.
			StartCoroutine(CreateSpecialStageButton(stage));
		});

		ShowScrollView();
	}

	private IEnumerator CreateSpecialStageButton(StageSpecial stageSpecial)
	{
		GameObject levelButton = MonoSingleton<GameObjectUtil>.Instance.AddChild(specialGrid.gameObject, specialLevelPrefab);
		levelButton.GetComponent<BossAndSpecialLevelButton>().CreateSpecialButton(stageSpecial);

		// Nothing follows this wait, so it delays no other step.
		yield return new WaitForEndOfFrame();
	}

	public void CreateDailyPanel(List<PlayerStageDaily> stageList)
	{
		MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(specialGrid.gameObject);

		dontHaveEventCaution.SetActive(stageList.Count == 0 );
		
		stageList.ForEach (stage => {
			StartCoroutine(CreateDailyStageButton(stage));
		});
		
		ShowScrollView();
	}
	
	private IEnumerator CreateDailyStageButton(PlayerStageDaily stageSpecial)
	{
		GameObject levelButton = MonoSingleton<GameObjectUtil>.Instance.AddChild(specialGrid.gameObject, specialLevelPrefab);
		levelButton.GetComponent<BossAndSpecialLevelButton>().CreateDailyButton(stageSpecial);
		
		yield return new WaitForEndOfFrame();
	}

	private void ShowScrollView(){

		// Enabling the grid and calling Reposition lays out the new buttons immediately. The
		// scroll bar is then reset to 0 and forced to update before the view position is
		// recalculated.
		specialGrid.enabled = true;//force repos grid
		specialGrid.Reposition();
		scrollBar.value = 0;
		scrollBar.ForceUpdate();
		scrollView.UpdatePosition();
		miniLoad.StopLoadWithCallBack(() =>{
			scrollView.GetComponent<UIPanel> ().enabled = true;
		});
	}
}
