/*
 * Pairs an energy count with a timestamp; the count stays writable as an obscured int, and the
 * timestamp is fixed at construction.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class PlayerEnergy {
    public PlayerEnergy(int value, DateTime timeStamp)
    {
        this.value = value;
        this.timeStamp = timeStamp;
    }

    public DateTime timeStamp { get; private set; }
    public ObscuredInt value { get; set; }
}
