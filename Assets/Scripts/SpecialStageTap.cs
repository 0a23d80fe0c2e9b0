/*
 * A tab button for a special-stage region. Each tab subscribes to the manager's onChooseChapter in
 * Awake, and a click broadcasts the tab's own name. Every subscribed tab then hides the tab panel
 * and shows the scroll view, but only the tab whose name matches loads its region's stages and
 * sets the status bar title.
 */
using UnityEngine;

public class SpecialStageTap : MonoBehaviour {
	void Awake(){
		MonoInstance<HotTopicManager>.Instance.specialManage.onChooseChapter += ChapterCheckSelf;
	}

	void OnClick () 
	{
		if(MonoInstance<HotTopicManager>.Instance.specialManage.onChooseChapter.IsNotNull()) {
			MonoInstance<HotTopicManager>.Instance.specialManage.onChooseChapter.Invoke(this.name);
		}
	}
	
	public void ChapterCheckSelf(string name)
	{
		MonoInstance<HotTopicManager>.Instance.specialTabCtrl.SetShowTab(false);
		MonoInstance<HotTopicManager>.Instance.specialTabCtrl.SetShowScrollView(true);

		if (this.name == name)
		{
			// This default title key is used when the name matches none of the cases.
			string localizeKey = "wolrd_special";

			switch(name)
			{
			case "BabelTower":
				MonoInstance<HotTopicManager>.Instance.specialManage.SetSpecialStage(RegionName.BarbelTower);
				localizeKey = "special_stage_babel_tower_tab_title";
				break;
			case "DiamondMine":
				MonoInstance<HotTopicManager>.Instance.specialManage.SetSpecialStage(RegionName.DiamondMine);
				localizeKey = "special_stage_diamond_mine_tab_title";
				break;
			case "DailyDungeon":
				MonoInstance<HotTopicManager>.Instance.specialManage.SetSpecialStage(RegionName.DailyDungeon);
				localizeKey = "special_stage_daily_tab_title";
				break;
			}

			MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get(localizeKey));
		}
	}
}
