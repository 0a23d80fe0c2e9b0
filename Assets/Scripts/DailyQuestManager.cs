/*
 * Reads the daily quest table from a Resources text asset when the component starts and hands it,
 * keyed by id, to the shared DailyQuestsModelContainer.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyQuestManager : MonoBehaviour
{
	/// <summary>
	/// The initializer captures the singleton instance when the component is created.
	/// </summary>
	public DailyQuestsModelContainer modelContainer = Singleton<DailyQuestsModelContainer>.Instance;

	public const string DAILY_QUEST_DATA_PATH = "Data/DailyQuest";

	// The daily quests, Resources/Data/DailyQuest: [{"id", "name", "description", "iconUrl", "questType", "maxValue", "reward"}, ...].
	private void Start()
	{
		Dictionary<int, DailyQuestData> dailyQuests = new Dictionary<int, DailyQuestData>();
		new JSONObject(Resources.Load<TextAsset>(DAILY_QUEST_DATA_PATH).text).GetJsonObjectList().ForEach(quest =>
		{
			int id = quest["id"].GetAsInteger();
			// A repeated id keeps its last entry, and questType is cast from its integer with no
			// range check.
			dailyQuests[id] = new DailyQuestData(id, quest["name"].GetAsString(false), quest["description"].GetAsString(false), quest["iconUrl"].GetAsString(false),
				(QuestType)quest["questType"].GetAsInteger(), quest["maxValue"].GetAsInteger(), RewardParserHelper.GetReward(quest["reward"]));
		});
		modelContainer.SetDailyQuestData(dailyQuests);
	}
}
