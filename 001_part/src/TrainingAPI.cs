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
