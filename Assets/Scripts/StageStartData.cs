/*
 * Read-only result of a stage start: a timestamp, the player's energy and a list of item IDs, all
 * set once in the constructor.
 */
using System;
using System.Collections.Generic;

public class StageStartData
{
    public StageStartData(
        DateTime timeStamp, 
        PlayerEnergy playerEnergy, 
        List<int> itemIDs)
    {
        this.timeStamp = timeStamp;
        this.playerEnergy = playerEnergy;
        this.itemIDs = itemIDs;
    }

    public PlayerEnergy playerEnergy { get; private set; }
    public List<int> itemIDs { get; private set; }
    public DateTime timeStamp { get; private set; }
}
