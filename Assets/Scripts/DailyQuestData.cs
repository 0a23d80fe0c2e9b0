/*
 * Daily quest definition: the QuestData fields plus maxValue and a reward, both set only in the
 * constructor.
 */
using UnityEngine;

public class DailyQuestData : QuestData {
	
    public DailyQuestData(int id, string name, string description, string iconUrl, QuestType questType, int maxValue, Reward reward)
    : base(id, name, description, iconUrl, questType){
	    this.maxValue = maxValue;
	    this.reward = reward;
	}

	public int maxValue { get; private set; }
	public Reward reward { get; private set; }
}
