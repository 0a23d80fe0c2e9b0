/*
 * Rebuilds the boss list. SetBossStage clears the grid, reads the player's boss stages and shows
 * the caution object when there are none. It then creates one prefab button per stage through
 * CreateBossButton, re-lays the grid and scrolls back to the start. Start loads the prefab, which
 * the private overload needs, and registers with HotTopicManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossLevelManage : MonoBehaviour
{
	public UIGrid bossGrid;

	public GameObject bossLevelPrefab;

	public UIScrollBar scrollBar;

	public UIScrollView scrollView;

	public GameObject dontHaveEventCaution;

	private void Start()
	{
		bossLevelPrefab = Resources.Load("Prefabs/BossButton") as GameObject;
        MonoInstance<HotTopicManager>.Instance.RegisterBossManage(this);
	}

	public void SetBossStage()
	{
		MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(bossGrid.gameObject);
        var gameManager = Main.GameManager;
        var player = gameManager.player;
		List<StageSpecialBoss> stageBossList = player.stages.GetStageBossList();
		dontHaveEventCaution.SetActive(stageBossList.Count == 0);
		stageBossList.ForEach(delegate(StageSpecialBoss stage)
		{
			SetBossStage(stage);
		});
		bossGrid.enabled = true;
		bossGrid.Reposition();
		scrollBar.value = 0f;
		// The grid is repositioned before the scroll view updates, so the view measures the new
		// layout.
		scrollView.UpdatePosition();
	}

	private void SetBossStage(StageSpecial stageSpecial)
	{
		GameObject gameObject = MonoSingleton<GameObjectUtil>.Instance.AddChild(bossGrid.gameObject, bossLevelPrefab);
		BossAndSpecialLevelButton component = gameObject.GetComponent<BossAndSpecialLevelButton>();
		component.CreateBossButton(stageSpecial);
	}
}
