/// <summary>
/// Request body carrying the Facebook ID to bind to the member.
/// </summary>
public class MemberFacebookBindingRequest
{
    public string FBID;

    public MemberFacebookBindingRequest(string FBID)
    {
        this.FBID = FBID;
    }
}
