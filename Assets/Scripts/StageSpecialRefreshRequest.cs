/// <summary>
/// Names the special stage and the stage event to refresh; both IDs are fixed at construction.
/// </summary>
public class StageSpecialRefreshRequest
{
    public StageSpecialRefreshRequest(int stageSpecialID, int stageEventID)
    {
        this.stageSpecialID = stageSpecialID;
        this.stageEventID = stageEventID;
    }

    public int stageSpecialID { get; private set; }
    public int stageEventID { get; private set; }
}
