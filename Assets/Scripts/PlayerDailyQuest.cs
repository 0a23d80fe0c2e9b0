/// <summary>
/// Stores one daily quest entry for the player: its id, its quest definition, its progress value,
/// and success and claim flags, all fixed at construction.
/// </summary>
public class PlayerDailyQuest : AbstractThumbData
{
    public PlayerDailyQuest(int id, DailyQuestData dailyQuestData, int value, bool isSuccess, bool isClaim)
        {
			this.id = id;
			this.dailyQuestData = dailyQuestData;
			this.value = value;
			this.isSuccess = isSuccess;
			this.isClaim = isClaim;
    }

    public int id { get; private set; }

    public DailyQuestData dailyQuestData { get; private set; }

    public int value { get; private set; }

    public bool isSuccess { get; private set; }
    public bool isClaim { get; private set; }
}
