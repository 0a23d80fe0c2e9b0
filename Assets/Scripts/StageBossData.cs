/*
 * Pairs a parsed response timestamp with the list of special boss stages; both are set once in the
 * constructor and are read-only to other classes.
 */
using System;
using System.Collections.Generic;

public class StageBossData
{
    public StageBossData(DateTime timeStamp, 
        List<StageSpecialBoss> stageSpecialBossList)
    {
        this.timeStamp = timeStamp;
        this.stageSpecialBossList = stageSpecialBossList;
    }

    public DateTime timeStamp { get; private set; }
    public List<StageSpecialBoss> stageSpecialBossList { get; private set; }
}
