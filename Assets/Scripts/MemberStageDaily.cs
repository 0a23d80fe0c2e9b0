/// <summary>
/// Read-only record of one daily stage ID and whether the member has played it.
/// </summary>
public class MemberStageDaily
{
    public MemberStageDaily(int stageDailyID, bool isPlayed)
    {
        this.stageDailyID = stageDailyID;
        this.isPlayed = isPlayed;
    }

    public int stageDailyID { get; private set; }
    public bool isPlayed { get; private set; }
}
