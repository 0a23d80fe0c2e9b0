/// <summary>
/// Carries the ID that a claim sends as the form field memberDailyQuestID.
/// </summary>
public class DailyQuestClaimRequest
{
    public int memberDailyQuestID;

    public DailyQuestClaimRequest(int memberDailyQuestID)
    {
        this.memberDailyQuestID = memberDailyQuestID;
    }
}
