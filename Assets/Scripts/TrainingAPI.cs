/*
 * Declares the request and result shapes for training calls, plus a singleton that forwards submit
 * and increase requests to their method classes. Each method object is created per call with this
 * singleton as monoBehaviour, so the request coroutine runs on it.
 */
using UnityEngine;

public class TrainingIncreaseData {
    public PlayerTrainingData PlayerTraining;
    public UnlockedAchievements unlockedAchievements;
}

public class TrainingQuickFinishData {
    public int playerDiamond;
    public PlayerTrainingData PlayerTraining;
    public UnlockedAchievements unlockedAchievements;
}

public class TrainingQuickFinishRequest {
    public int memberTrainingID;
}

/// <summary>
/// Used by both submit and increase, which each need only the member training ID.
/// </summary>
public class TrainingSubmitAndIncreaseRequest {
    public int memberTrainingID;

    public TrainingSubmitAndIncreaseRequest(int memberTrainingID) {
        this.memberTrainingID = memberTrainingID;
    }
}

public class TrainingSubmitData {
    public PlayerTrainingData PlayerTraining;
    public int playerCoin;
}

public class TrainingAPI : MonoSingleton<TrainingAPI> {
    /// <summary>
    /// The method object is created inline and not kept; only the request it starts continues.
    /// </summary>
    public void Submit(TrainingSubmitAndIncreaseRequest request, TrainingLevelMethodSubmit.SubmitCallback callback) {
        new TrainingLevelMethodSubmit { monoBehaviour = this }.Submit(request, callback);
    }

    public void Increase(TrainingSubmitAndIncreaseRequest request, TrainingLevelMethodIncrease.IncreaseCallback callback) {
        new TrainingLevelMethodIncrease { monoBehaviour = this }.Increase(request, callback);
    }
}
