/*
 * Display rebuilds the grid from the player's achievement list or daily quest list, one thumb per
 * quest. Each thumb is recorded in a dictionary keyed by its quest. ReplaceThumb later redraws a
 * single thumb through that dictionary, so it works only for quests added by the latest Display.
 */
using System.Collections.Generic;
using UnityEngine;

// The quest panel's list: the player's achievements or daily quests, each with its progress and claim button.
public class QuestController : MonoBehaviour
{
	public UIGrid grid;

	private Dictionary<AbstractThumbData, QuestThumb> thumbs = new Dictionary<AbstractThumbData, QuestThumb>();

	public void Display(string mode)
	{
		// Old thumbs and the map are dropped together, so no entry points at a destroyed thumb.
		MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(grid.gameObject);
		thumbs.Clear();
		Player player = Main.GameManager.player;
		// Any mode other than "Achievement" shows the daily quests.
		if (mode == "Achievement")
		{
			player.achievements.playerAchievementList.ForEach(achievement => AddThumb(achievement, "Prefabs/AchievementThumb"));
		}
		else
		{
			player.dailyQuests.playerDailyQuestList.ForEach(dailyQuest => AddThumb(dailyQuest, "Prefabs/DailyQuestThumb"));
		}
		grid.enabled = true;
	}

	private void AddThumb(AbstractThumbData quest, string prefabPath)
	{
		// The thumb is stored before Draw runs, because Draw looks it up by the same key.
		thumbs[quest] = MonoSingleton<GameObjectUtil>.Instance.AddChild(grid.gameObject, Resources.Load(prefabPath) as GameObject).GetComponent<QuestThumb>();
		Draw(quest);
	}

	public void ReplaceThumb(PlayerAchievement achievement)
	{
		Draw(achievement);
	}

	public void ReplaceThumb(PlayerDailyQuest dailyQuest)
	{
		Draw(dailyQuest);
	}

	private void Draw(AbstractThumbData quest)
	{
		// Throws KeyNotFoundException when the quest was not added by the latest Display.
		QuestThumb thumb = thumbs[quest];
		PlayerAchievement achievement = quest as PlayerAchievement;
		PlayerDailyQuest dailyQuest = quest as PlayerDailyQuest;
		// Anything that is not a PlayerAchievement is treated as a daily quest.
		if (achievement.IsNotNull())
		{
			// An achievement shows its value cast to int with no maximum. A daily quest shows
			// value/max, such as "3/5". In both cases the claim button shows only when the quest
			// has succeeded and is not yet claimed.
			thumb.Draw(achievement.achievementData, ((int)achievement.value).ToString(), achievement.isSuccess && !achievement.isClaim);
			thumb.claimButton.GetComponent<ClaimAchievementButton>().Init(achievement);
		}
		else
		{
			thumb.Draw(dailyQuest.dailyQuestData, dailyQuest.value + "/" + dailyQuest.dailyQuestData.maxValue, dailyQuest.isSuccess && !dailyQuest.isClaim);
			thumb.claimButton.GetComponent<ClaimDailyQuestButton>().Init(dailyQuest);
		}
	}
}
