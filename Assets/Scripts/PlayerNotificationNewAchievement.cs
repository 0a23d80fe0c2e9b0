
/// <summary>
/// Carries one new-achievement flag, which PlayerAchievements sets when unclaimed successes exist;
/// the empty constructor leaves it false.
/// </summary>
public class PlayerNotificationNewAchievement
{
	public bool newAchievement;

	public PlayerNotificationNewAchievement(bool newAchievement)
	{
		this.newAchievement = newAchievement;
	}

	public PlayerNotificationNewAchievement()
	{
	}
}
