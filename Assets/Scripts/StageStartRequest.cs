/// <summary>
/// Start request for a general stage; memberFriendID defaults to 0 when no friend is given.
/// </summary>
public class StageStartRequest
{
    public StageStartRequest(int stageGeneralID, int memberFriendID = 0)
    {
        this.stageGeneralID = stageGeneralID;
        this.memberFriendID = memberFriendID;
    }

    public int stageGeneralID { get; private set; }
    public int memberFriendID { get; private set; }
}
