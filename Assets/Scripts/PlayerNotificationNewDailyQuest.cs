
/// <summary>
/// Carries one new-daily-quest flag, which PlayerDailyQuests sets when unclaimed successes exist;
/// the empty constructor leaves it false.
/// </summary>
public class PlayerNotificationNewDailyQuest
{
	
	public bool newDailyQuest;

	public PlayerNotificationNewDailyQuest(bool newDailyQuest)
	{
		this.newDailyQuest = newDailyQuest;
	}

	public PlayerNotificationNewDailyQuest()
	{
	}
}
