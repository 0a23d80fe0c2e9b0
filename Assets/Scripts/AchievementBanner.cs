// What the unlocked-achievement banner shows.
public class AchievementBanner
{
	/// <summary>
	/// Immutable: both values are set once here, from the unlocked achievement's name and level.
	/// </summary>
	public AchievementBanner(string achievementName, int level)
	{
		this.achievementName = achievementName;
		this.level = level;
	}

	public string achievementName { get; private set; }

	public int level { get; private set; }
}
