/// <summary>
/// Carries the keyword for a friend search.
/// </summary>
public class FriendSearchRequire
{
    public string keyword;

    public FriendSearchRequire(string keyword)
    {
        this.keyword = keyword;
    }
}
