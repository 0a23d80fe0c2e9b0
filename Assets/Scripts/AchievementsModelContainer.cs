/*
 * Holds achievement data as a singleton, both as a dictionary keyed by ID and as a list of the
 * same values. SetAchievementData replaces both together. Clear sets both to null, so
 * GetAchievementByID throws a NullReferenceException until SetAchievementData runs again.
 */
using System.Collections.Generic;
using System.Linq;

public class AchievementsModelContainer : Singleton<AchievementsModelContainer> {

    public Dictionary<int, AchievementData> achievementsDict;
    public List<AchievementData> achievementsList;

    /////////////////////////////////////methods///////////////////////////////////////////

    public AchievementsModelContainer() {
        achievementsDict = new Dictionary<int, AchievementData>();
    }

    public AchievementData GetAchievementByID(int id) {
        if (achievementsDict.ContainsKey(id)) {
            return achievementsDict[id];
        }
        // An unknown ID throws here; this method never returns null.
        throw new KeyNotFoundException("AchievementsModelContainer.GetAchievementByID Not found key \"" + id + "\" in achievements.");
    }

    public void Clear() {
        achievementsDict = null;
        achievementsList = null;
    }

    public void SetAchievementData(Dictionary<int, AchievementData> achievementsDict) {
        this.achievementsDict = achievementsDict;
        achievementsList = this.achievementsDict.Values.ToList();
    }
}
