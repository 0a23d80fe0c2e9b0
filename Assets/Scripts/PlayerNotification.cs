/// <summary>
/// Holds one notification object per kind of news, plus badge counters for inbox, quest and social.
/// UpdateQuest sets questCount to the number of raised quest flags, so it is 0, 1 or 2. The count
/// does not follow the flags by itself, so UpdateQuest must be called after either flag changes.
/// </summary>
public class PlayerNotification
{
	public PlayerNotificationShop playerFreeShop = new PlayerNotificationShop();
	public PlayerNotificationNewItem playerNewItem = new PlayerNotificationNewItem();
	public PlayerNotificationNewGuardian playerNewGuardian = new PlayerNotificationNewGuardian();
	public PlayerNotificationNewSkill playerNewSkill = new PlayerNotificationNewSkill();
	public PlayerNotificationTrainning playerNewTraining = new PlayerNotificationTrainning();
	public PlayerNotificationNewAchievement playerNewAchievement = new PlayerNotificationNewAchievement();
	public PlayerNotificationNewDailyQuest playerNewDailyQuest = new PlayerNotificationNewDailyQuest();

	public int inboxCount;
	public int questCount;
	public int socialCount;

	public void UpdateQuest()
	{
		questCount = (playerNewAchievement.newAchievement ? 1 : 0) + (playerNewDailyQuest.newDailyQuest ? 1 : 0);
	}
}
