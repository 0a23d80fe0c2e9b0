using System;

/// <summary>
/// A snapshot of the server's event.data answer.
/// </summary>
public class EventData
{
	// The server's time, and each event running now (null when it is not running).
	public DateTime now;
	public GameEvent gachaDiscount;
	public GameEvent exp;
	public GameEvent energy;
	public GameEvent dropRate;
	public GameEvent gold;
	public GameEvent powerUp;
}
