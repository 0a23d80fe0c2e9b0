/*
 * Wraps the player's achievement list with lookups and a count of entries that are successful but
 * not yet claimed, and that count drives the new-achievement notification flag.
 */
using System.Collections.Generic;

public class PlayerAchievements  {

	public PlayerAchievements(List<PlayerAchievement> playerAchievementList)
    {
		this.playerAchievementList = playerAchievementList;
	}

	public List<PlayerAchievement> playerAchievementList { get; private set; }

	public PlayerAchievement GetPlayerAchievementByID(int id)
	{
		PlayerAchievement result = playerAchievementList.Find(x => x.id == id);
		return result;
	}

	/// <summary>
	/// Matches on the linked definition's id, not the entry's own id; it returns null when nothing
	/// matches and throws if a checked entry has null achievementData.
	/// </summary>
	public PlayerAchievement GetPlayerAchievementByRefID(int id)
	{
		PlayerAchievement result = playerAchievementList.Find(x => x.achievementData.id == id);
		return result;
	}

	public PlayerNotificationNewAchievement CheckAchievementCanClaim()
	{
		var check = new PlayerNotificationNewAchievement(CheckAchievementSuccess() > 0);
		return check;
	}

	public int CheckAchievementSuccess()
	{
		var count = playerAchievementList.FindAll(x => x.isSuccess && !x.isClaim).Count;
		return count;
	}
	
}
