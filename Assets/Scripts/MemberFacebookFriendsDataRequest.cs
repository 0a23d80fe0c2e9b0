using System.Linq;

public class MemberFacebookFriendsDataRequest
{
    // JSON array of the friends' Facebook IDs, e.g. ["10001","10002"]
    public string FBIDs;

    public MemberFacebookFriendsDataRequest(string[] FBIDs)
    {
        // IDs are wrapped in quotes as given, so none may contain a quote. {"1","2"} gives
        // ["1","2"] and an empty array gives [].
        this.FBIDs = "[" + string.Join(",", FBIDs.Select(id => "\"" + id + "\"").ToArray()) + "]";
    }
}
