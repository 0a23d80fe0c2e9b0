/// <summary>
/// One level of an achievement and the reward tied to it.
/// </summary>
public class AchievementLevelData
{
	public AchievementLevelData(int level, Reward reward)
	{
		this.level = level;
		this.reward = reward;
	}

	public int level { get; private set; }
	public Reward reward { get; private set; }
}
