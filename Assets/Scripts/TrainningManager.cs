using System;
using System.Collections.Generic;
using UnityEngine;

public class TrainningManager : MonoBehaviour
{
	/// <summary>
	/// Set from the singleton when this component is constructed.
	/// </summary>
	public TrainingsModelContainer modelContainer = Singleton<TrainingsModelContainer>.Instance;

	public const string TRAINING_DATA_PATH = "Data/Training";

	// The trainings whose time is over and whose increase is not taken yet.
	private readonly HashSet<TrainingType> completeTrainings = new HashSet<TrainingType>();

	// The training levels, Resources/Data/Training: [{"type", "level", "value", "price", "timeToTrain"}, ...] (none without the file).
	private void Start()
	{
		List<TrainingLevel> levels = new List<TrainingLevel>();
		TextAsset data = Resources.Load<TextAsset>(TRAINING_DATA_PATH);
		if (data != null)
		{
			new JSONObject(data.text).GetJsonObjectList().ForEach(level => levels.Add(new TrainingLevel(
				EnumUtil.ConvertToEnum<TrainingType>(level["type"].GetAsInteger()), level["level"].GetAsInteger(),
				level["value"].GetAsInteger(), level["price"].GetAsInteger(), level["timeToTrain"].GetAsInteger())));
		}
		// This runs even without the file, so the container then gets an empty list.
		modelContainer.SetTrainingLevelData(levels);
	}

	public TrainingLevel GetLevelFromTypeAndLevel(TrainingType type, int level)
	{
		return modelContainer.GetTrainingLevelByTypeAndLevel(type, level);
	}

	// Counts down to the training's end; it is complete from then on (the training scene, when open, shows it).
	public void AddTrainingTimeModel(DateTime finishTime, TrainingType type)
	{
		// A restarted training is no longer complete until its new time ends.
		completeTrainings.Remove(type);
		TimeModel timeModel = new TimeModel(finishTime, TimeManager.Now, () =>
		{
			completeTrainings.Add(type);
			// Outside the training scene only the flag is kept; the scene reads it later through
			// GetTrainingComplete.
			if (Main.GameManager.onScene == GameManager.Scene.Training)
			{
				MonoInstance<TrainingSceneController>.Instance.SetCompleteTraining(type);
			}
		}, null);
		Main.PG_TimeManager.AddTrainingTimeModel(timeModel, type);
	}

	public bool GetTrainingComplete(TrainingType type)
	{
		return completeTrainings.Contains(type);
	}

	public bool GetTrainingComplete()
	{
		// True when any training is complete.
		return completeTrainings.Count > 0;
	}

	// The training's increase was taken: no longer complete, no countdown.
	public void ClearFlagTrainingComplete(TrainingType type)
	{
		completeTrainings.Remove(type);
		Main.PG_TimeManager.ClearTrainingModel(type);
	}
}
