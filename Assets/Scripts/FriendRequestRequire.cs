/// <summary>
/// Carries the friendID that MemberFriendMethodRequest sends when requesting a friend.
/// </summary>
public class FriendRequestRequire
{   
    public int friendID;

    public FriendRequestRequire(int friendID)
    {
        this.friendID = friendID;
    }
}
