/// <summary>
/// Carries the member-friend ID of the friend to send a gift to.
/// </summary>
public class FriendGiftRequire
{
    public int memberFriendID;

    public FriendGiftRequire(int memberFriendID)
    {
        this.memberFriendID = memberFriendID;
    }
}
