/*
 * An achievement treated as a quest, with its list of levels, each carrying a reward.
 */
using System.Collections.Generic;

public class AchievementData : QuestData
{
	public AchievementData(int id, string name, string description, string iconUrl, QuestType questType, List<AchievementLevelData> achievementLevelDataList)
	: base(id, name, description, iconUrl, questType)
	{
		this.achievementLevelDataList = achievementLevelDataList;
	}

	public List<AchievementLevelData> achievementLevelDataList { get; private set; }

	public AchievementLevelData GetAchievementLevelDataByLevel(int level)
	{
		// Returns the first entry with that level. A missing level throws KeyNotFoundException
		// instead of returning null.
		AchievementLevelData result = achievementLevelDataList.Find(levelData => levelData.level == level);
		if (result.IsNotNull())
		{
			return result;
		}
		throw new KeyNotFoundException("AchievementData.GetAchievementLevelDataByLevel Not found level \"" + level + "\" in achievement " + id + ".");
	}
}
