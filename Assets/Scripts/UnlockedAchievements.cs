/*
 * Holds a list of player achievements, set once in the constructor and read-only outside.
 */
using System.Collections.Generic;

public class UnlockedAchievements
{
	public UnlockedAchievements(List<PlayerAchievement> playerAchievementList)
	{
		this.playerAchievementList = playerAchievementList;
	}

	public List<PlayerAchievement> playerAchievementList { get; private set; }
}
