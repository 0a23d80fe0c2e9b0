/*
 * Stores training levels as a list, a dictionary keyed by type and level, and per-type lists, all
 * three built together by SetTrainingLevelData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrainingsModelContainer : Singleton<TrainingsModelContainer> {
	public List<TrainingLevel> trainingLevelList { get; private set; }
	public Dictionary<string, TrainingLevel> trainingLevelDict { get; private set; }
	public Dictionary<TrainingType, List<TrainingLevel>> trainingLevelListDict { get; private set; }

	public void Clear() {
		this.trainingLevelList = null;
		this.trainingLevelDict = null;
	}

	public void SetTrainingLevelData(List<TrainingLevel> trainingLevelList) {
		this.trainingLevelList = trainingLevelList;
		// Keys join the enum name and the level with an underscore, so level 3 of a type is its
		// name followed by _3; two entries with the same type and level make ToDictionary throw.
		trainingLevelDict = this.trainingLevelList.ToDictionary(trainingLevel => string.Format("{0}_{1}", trainingLevel.type, trainingLevel.level));

		List<TrainingType> trainingTypeList = EnumUtil.GetListOfEnum<TrainingType>();
		trainingLevelListDict = new Dictionary<TrainingType, List<TrainingLevel>>();
		// Every TrainingType gets an entry, empty when no level has that type, so
		// GetLevelListCountByType returns 0 for it rather than throwing.
		trainingTypeList.ForEach(trainingType => {
			trainingLevelListDict.Add(trainingType, trainingLevelList.FindAll(trainingLevel => trainingLevel.type == trainingType));
		});
	}

	public TrainingLevel GetTrainingLevelByTypeAndLevel(TrainingType type, int level) {
		string key = string.Format("{0}_{1}", type, level);
		if (this.trainingLevelDict.ContainsKey(key)) {
			return (TrainingLevel) trainingLevelDict[key].Clone();
		}

		return null;
	}

	public int GetLevelListCountByType(TrainingType type) {
		return this.trainingLevelListDict[type].Count;
	}
}
