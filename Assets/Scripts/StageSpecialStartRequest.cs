/// <summary>
/// Names the special stage and the stage event to start; both IDs are fixed at construction.
/// </summary>
public class StageSpecialStartRequest
{
    public StageSpecialStartRequest(int stageSpecialID, int stageEventID)
    {
        this.stageSpecialID = stageSpecialID;
        this.stageEventID = stageEventID;
    }

    public int stageSpecialID { get; private set; }
    public int stageEventID { get; private set; }
}
