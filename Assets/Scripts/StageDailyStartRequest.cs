/// <summary>
/// Carries the daily stage ID for a daily stage start request; the ID is fixed at construction.
/// </summary>
public class StageDailyStartRequest
{
    public StageDailyStartRequest(int stageDailyID)
    {
        this.stageDailyID = stageDailyID;
    }

    public int stageDailyID { get; private set; }
}
