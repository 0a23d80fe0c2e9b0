/// <summary>
/// Parsed redeem reply: the redeemed flag and the member's inbox.
/// </summary>
public class FriendCodeRedeemData
{
    public bool isFriendCodeRedeemed;
    public InboxData inbox;
}
