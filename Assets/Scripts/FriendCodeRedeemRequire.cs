/// <summary>
/// Carries the friend code string that FriendCodeMethodRedeem sends as friendCode.
/// </summary>
public class FriendCodeRedeemRequire
{
    public string friendCode;

    public FriendCodeRedeemRequire(string friendCode)
    {
        this.friendCode = friendCode;
    }
}
