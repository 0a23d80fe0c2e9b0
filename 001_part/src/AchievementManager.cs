using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	public AchievementsModelContainer modelContainer = Singleton<AchievementsModelContainer>.Instance;

	// Shows a banner for each achievement just unlocked, one after another; then calls back.
	public void CheckShowBanner(UnlockedAchievements unlockedAchievements, Action callback = null)
	{
		Queue<PlayerAchievement> achievements = new Queue<PlayerAchievement>();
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
		new AchievementBannerManager(banner, () => ShowNextBanner(achievements, callback)).ShowBanner(achievements.Count > 0);
	}
}
