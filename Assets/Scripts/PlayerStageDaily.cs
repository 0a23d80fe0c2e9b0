/// <summary>
/// Pairs a StageDaily with whether it has been played; both values are fixed at construction.
/// </summary>
public class PlayerStageDaily
{
	public PlayerStageDaily(StageDaily stageDaily, bool isPlayed)
	{
		this.stageDaily = stageDaily;
		this.isPlayed = isPlayed;
	}

	public StageDaily stageDaily
	{
		get;
		private set;
	}

	public bool isPlayed
	{
		get;
		private set;
	}
}
