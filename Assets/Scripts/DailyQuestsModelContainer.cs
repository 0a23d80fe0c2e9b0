/*
 * Holds daily quest data as a singleton, keyed by ID in a dictionary plus a list of the same
 * values, both built by SetDailyQuestData. GetDailyQuestByID throws for an unknown ID instead of
 * returning null.
 */
using System.Collections.Generic;
using System.Linq;

public class DailyQuestsModelContainer : Singleton<DailyQuestsModelContainer> {

    public Dictionary<int, DailyQuestData> dailyQuestsDict { get; private set; }
    public List<DailyQuestData> dailyQuestList;

    /////////////////////////////////////define////////////////////////////////////////////

    public DailyQuestsModelContainer() {
        dailyQuestsDict = new Dictionary<int, DailyQuestData>();
    }

    /////////////////////////////////////methods///////////////////////////////////////////

    public DailyQuestData GetDailyQuestByID(int dailyQuestID) {
        if (dailyQuestsDict.ContainsKey(dailyQuestID)) {
            return dailyQuestsDict[dailyQuestID];
        }
        throw new KeyNotFoundException("DailyQuestsModelContainer.GetDailyQuestByID Not found key \"" + dailyQuestID + "\" in dailyQuestsDict.");
    }

    public void Clear() {
        // Only the dictionary is nulled and dailyQuestList keeps its old entries.
        // GetDailyQuestByID then throws a NullReferenceException until SetDailyQuestData runs
        // again.
        dailyQuestsDict = null;
    }

    public void SetDailyQuestData(Dictionary<int, DailyQuestData> dailyQuestsDict) {
        this.dailyQuestsDict = dailyQuestsDict;
        dailyQuestList = this.dailyQuestsDict.Values.ToList();
    }
}
