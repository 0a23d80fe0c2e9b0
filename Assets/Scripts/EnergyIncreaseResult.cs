/*
 * The answer to an energy increase: the player's energy and the server's time stamp, both set
 * once.
 */
using System;

public class EnergyIncreaseResult
{
	public EnergyIncreaseResult(PlayerEnergy energy, DateTime timeStamp)
	{
		this.energy = energy;
		this.timeStamp = timeStamp;
	}

	public PlayerEnergy energy { get; private set; }
	public DateTime timeStamp { get; private set; }
}
