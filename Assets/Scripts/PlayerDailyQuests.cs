/*
 * Wraps the player's daily quest list with lookups by id and a count of quests that are successful
 * but not yet claimed, and that count sets the new-quest notification flag.
 */
using System.Collections.Generic;

public class PlayerDailyQuests  {
	
	public PlayerDailyQuests(List<PlayerDailyQuest> playerDailyQuestList)
    {
		this.playerDailyQuestList = playerDailyQuestList;
	}

	public List<PlayerDailyQuest> playerDailyQuestList { get; private set; }

	public PlayerDailyQuest GetPlayerDailyQuesttByID(int id)
	{
		PlayerDailyQuest result = playerDailyQuestList.Find(x => x.id == id);
		return result;
	}

	/// <summary>
	/// Matches on the quest definition's id, not the entry id; it returns null when nothing matches
	/// and throws if a checked entry has null dailyQuestData.
	/// </summary>
	public PlayerDailyQuest GetPlayerDailyQuesttByRefID(int id)
	{
		PlayerDailyQuest result = playerDailyQuestList.Find(x => x.dailyQuestData.id == id);
		return result;
	}

	public PlayerNotificationNewDailyQuest CheckDailyQuestCanClaim()
	{
		var check = new PlayerNotificationNewDailyQuest(CheckDailyQuestSuccess() > 0);
		return check;
	}

	public int CheckDailyQuestSuccess()
	{
		var count = playerDailyQuestList.FindAll(x => x.isSuccess && !x.isClaim).Count;
		return count;
	}
	
}
