/*
 * Turns a JSON list of achievement objects into UnlockedAchievements, parsing each element with
 * MemberMethodDataParser.GetPlayerAchievement and keeping their order.
 */
using System.Linq;

public static class UnlockedAchievementsParser
{
	public static UnlockedAchievements GetUnlockedAchievements(JSONObject unlockedAchievementsJson)
	{
		var playerAchievementList = unlockedAchievementsJson.GetJsonObjectList()
			.Select(achievementJson => MemberMethodDataParser.GetPlayerAchievement(achievementJson))
			.ToList();
		return new UnlockedAchievements(playerAchievementList);
	}
}
