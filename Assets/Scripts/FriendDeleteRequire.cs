/// <summary>
/// Carries the member-friend ID of the friend to delete.
/// </summary>
public class FriendDeleteRequire
{
    public int memberFriendID;

    public FriendDeleteRequire(int memberFriendID)
    {
        this.memberFriendID = memberFriendID;
    }
}
