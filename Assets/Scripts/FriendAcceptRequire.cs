/// <summary>
/// Holds the memberFriendID that MemberFriendMethodAccept sends when accepting a friend.
/// </summary>
public class FriendAcceptRequire
{
    public int memberFriendID;

    public FriendAcceptRequire(int memberFriendID)
    {
        this.memberFriendID = memberFriendID;
    }
}
