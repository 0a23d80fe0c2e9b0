/*
 * Holds the skill table as a list and a dictionary keyed by skillID, both filled by SetSkillList,
 * and answers queries by id, type and unlock level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillModelContainer : Singleton<SkillModelContainer> {
	public List<Skill> skillList { get; private set; }
	public Dictionary<int, Skill> skillDict { get; private set; }

	public void Clear() {
		this.SetSkillList(new List<Skill>());
	}
	
	public void SetSkillList(List<Skill> skillList) {
		this.skillList = skillList;
		skillDict = skillList.ToDictionary(skill => skill.skillID);
	}

	public List<Skill> GetSkillLevelUnlockList(int level) {
		List<Skill> skillListByUnlock = skillList.FindAll(skill => skill.unlockLevel == level);
		return skillListByUnlock;
	}

	/// <summary>
	/// Returns a clone of the matching skill; an unknown id throws KeyNotFoundException.
	/// </summary>
	public Skill GetSkillFromID(int skillID) {
		if (skillDict.ContainsKey(skillID)) return (Skill) skillDict[skillID].Clone();
		throw new KeyNotFoundException("GetSkillFromID not found id key: " + skillID);
	}

	/// <summary>
	/// Returns cloned skills of one type, or null when no list has been set.
	/// </summary>
	public List<Skill> GetSkillListByType(SkillType type) {
		if (skillList.IsNotNull()) {
			List<Skill> newSkillListByType = skillList.FindAll(skill => skill.type == type).Select(skill => (Skill) skill.Clone()).ToList();
			return newSkillListByType;
		}
		return null;
	}

	/// <summary>
	/// Draws one skill of the type whose unlockLevel is at most userLevel; with none, Range(0, 0)
	/// gives 0 and indexing throws.
	/// </summary>
	public Skill GetSkillUserBaseLevel(int userLevel ,SkillType skillType) {
		List<Skill> skillListByType = this.GetSkillListByType(skillType);
		List<Skill> newSkillLevelList = skillListByType.FindAll(x => userLevel >= x.unlockLevel);
		int getIndex = UnityEngine.Random.Range(0, newSkillLevelList.Count);
		return newSkillLevelList[getIndex];
	}
}
