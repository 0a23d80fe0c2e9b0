/*
 * On Start, loads the achievement definitions from a JSON resource into the shared model
 * container. It also shows unlock banners one at a time: CheckShowBanner copies the unlocked list
 * into a queue, and ShowNextBanner dequeues one entry and passes itself as that banner's finished
 * action. This keeps the banners in order, and the callback runs once the queue is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	public AchievementsModelContainer modelContainer = Singleton<AchievementsModelContainer>.Instance;

	public const string ACHIEVEMENT_DATA_PATH = "Data/Achievement";

	// The achievements, Resources/Data/Achievement: [{"id", "name", "description", "iconUrl", "questType", "levels": [{"level", "reward"}]}, ...].
	private void Start()
	{
		Dictionary<int, AchievementData> achievements = new Dictionary<int, AchievementData>();
		new JSONObject(Resources.Load<TextAsset>(ACHIEVEMENT_DATA_PATH).text).GetJsonObjectList().ForEach(achievement =>
		{
			List<AchievementLevelData> levels = achievement["levels"].GetJsonObjectList().ConvertAll(level =>
				new AchievementLevelData(level["level"].GetAsInteger(), RewardParserHelper.GetReward(level["reward"])));
			int id = achievement["id"].GetAsInteger();
			// Entries are keyed by id, so a later entry with the same id replaces an earlier one.
			achievements[id] = new AchievementData(id, achievement["name"].GetAsString(false), achievement["description"].GetAsString(false),
				achievement["iconUrl"].GetAsString(false), (QuestType)achievement["questType"].GetAsInteger(), levels);
		});
		modelContainer.SetAchievementData(achievements);
	}

	// Shows a banner for each achievement just unlocked, one after another; then calls back.
	public void CheckShowBanner(UnlockedAchievements unlockedAchievements, Action callback = null)
	{
		Queue<PlayerAchievement> achievements = new Queue<PlayerAchievement>();
		// A null argument gives an empty queue, so the callback still runs right away.
		if (unlockedAchievements != null)
		{
			unlockedAchievements.playerAchievementList.ForEach(achievements.Enqueue);
		}
		ShowNextBanner(achievements, callback);
	}

	private void ShowNextBanner(Queue<PlayerAchievement> achievements, Action callback)
	{
		if (achievements.Count == 0)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		PlayerAchievement achievement = achievements.Dequeue();
		AchievementBanner banner = new AchievementBanner(achievement.achievementData.name, achievement.achievementLevelData.level);
		// The flag says whether more banners are waiting. With three unlocks, the first two
		// banners get true and the last one gets false.
		new AchievementBannerManager(banner, () => ShowNextBanner(achievements, callback)).ShowBanner(achievements.Count > 0);
	}
}
