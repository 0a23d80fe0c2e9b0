/*
 * Tracks the state of each training type: its level, a start timestamp and whether it is running.
 * PlayerTrainings keys the data by TrainingType, which comes from the entry's TrainingLevel. At
 * game start, CheckTrainingTimeOnStartGame rebuilds the due time of each running training and
 * registers it with the training manager. Every lookup except the bool checks throws when a type
 * has no entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTrainingData
{
    public int id ;
    public TrainingLevel trainingLevel ; 
    public string timeStamp ;
    public bool isTraining ;
    /// <summary>
    /// Both level and type read through trainingLevel, so they throw while it is null, as it is
    /// after the timestamp-only constructor.
    /// </summary>
    public int level { get { return trainingLevel.level; } }
    public TrainingType type { get { return trainingLevel.type; } }

    public PlayerTrainingData(int id, TrainingLevel trainingLevel, string timeStamp , bool isTraining)
    {        
        this.id = id;
        this.trainingLevel = trainingLevel;
        this.timeStamp = timeStamp;
        this.isTraining = isTraining;
    }

    public PlayerTrainingData(string timeStamp)
    {        
        this.timeStamp = timeStamp;
    }
}

public class PlayerTrainings
{
    public List<PlayerTrainingData> playerTrainingDataList { get; private set; }
    public Dictionary<TrainingType, PlayerTrainingData> playerTrainingDataDict { get; private set; }

    public void SetPlayerTrainingData(List<PlayerTrainingData> playerTrainingDatas)
    {
        this.playerTrainingDataList = playerTrainingDatas;
        this.playerTrainingDataDict = new Dictionary<TrainingType, PlayerTrainingData>();

        playerTrainingDataList.ForEach(pTrainingData =>
        {
            // Each type keeps one entry. A later entry of the same type replaces an earlier one.
            if (playerTrainingDataDict.ContainsKey(pTrainingData.type))
            {
                playerTrainingDataDict[pTrainingData.type] = pTrainingData;
            }
            else
            {
                playerTrainingDataDict.Add(pTrainingData.type, pTrainingData);
            }
        });
    }

    public void SetPlayerTrainingLevelByType(TrainingType type, TrainingLevel trainingLevel)
    {
        // The type must already have an entry, or the indexer throws KeyNotFoundException.
        playerTrainingDataDict[type].trainingLevel = trainingLevel;
    }
    
    public void SetPlayerTrainingTimeStampByType(TrainingType type, string timestamp)
    {
        playerTrainingDataDict[type].timeStamp = timestamp;
    }

    public string GetPlayerTrainingTimeStampByType(TrainingType type)
    {
        if (playerTrainingDataDict.ContainsKey(type))
        {
            return playerTrainingDataDict[type].timeStamp;
        }
        else
        {
            throw new KeyNotFoundException("GetPlayerTrainingTimeStampByType Not Found key " + "\"" + type.ToString() + "\"" + " in playerTrainingDataDict.");
        }
    }

    public TrainingLevel GetPlayerTrainingLevelByType(TrainingType type)
    {
        if (playerTrainingDataDict.ContainsKey(type))
        {
            return playerTrainingDataDict[type].trainingLevel;
        }
        else
        {
            throw new KeyNotFoundException("GetPlayerTrainingTimeStampByType Not Found key " + "\"" + type.ToString() + "\"" + " in playerTrainingDataDict.");
        }
    }

    public PlayerTrainingData GetPlayerTrainingDataByType(TrainingType type)
    {
        if (playerTrainingDataDict.ContainsKey(type))
        {
            return playerTrainingDataDict[type];
        }
        else
        {
            throw new KeyNotFoundException("GetPlayerTrainingDataByType Not Found key " + "\"" + type.ToString() + "\"" + " in playerTrainingDataDict.");
        }
    }
    
    public void UpdatePlayerTraining(PlayerTrainingData playerTraining)
    {
        // Replaces the list entry of the same type, then rebuilds the dictionary. If no entry has
        // that type, FindIndex gives -1 and the assignment throws.
        int index = playerTrainingDataList.FindIndex(x => x.type == playerTraining.type);

        playerTrainingDataList[index] = playerTraining;

        SetPlayerTrainingData(playerTrainingDataList);
    }

    public void CheckTrainingTimeOnStartGame()
    {
        // Every TrainingType value is checked, so each must have an entry or
        // GetPlayerTrainingDataByType throws.
        List<TrainingType> typeEnumList = EnumUtil.GetListOfEnum<TrainingType>();
        typeEnumList.ForEach(type =>
        {
            PlayerTrainingData pTrainingData = GetPlayerTrainingDataByType(type);
            if(pTrainingData.isTraining)
            {
                // The level details come from the training manager for the stored level, not from
                // the stored trainingLevel object.
                TrainingLevel trainingLevel = Main.TrainningManager.GetLevelFromTypeAndLevel(type, pTrainingData.level);
                DateTime startTime = DateTimeUtils.SafetyParse(pTrainingData.timeStamp.UnEscapeString());                
                // The due time is the start plus the training duration in whole seconds. For
                // example, a 10:00:00 start with a 90-second duration is due at 10:01:30.
                DateTime dueTime = startTime.AddSeconds((int)trainingLevel.timeToTrain);
                
                Main.TrainningManager.AddTrainingTimeModel(dueTime, type);
            }
        });
    }

    public bool CheckIsTraining()
    {
        // True when at least one entry is marked as training.
        var found = playerTrainingDataList.FindIndex(playerTrainingData => playerTrainingData.isTraining == true);

        if(found > -1)
        {
            return true;
        }

        return false;
    }

    public List<PlayerTrainingData> GetTrainingList()
    {
        return playerTrainingDataList.FindAll(playerTrainingData => playerTrainingData.isTraining == true);
    }
}
