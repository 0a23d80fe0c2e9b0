/// <summary>
/// A user's place in friending; Friend.isFriend counts only FriendList.
/// </summary>
public enum FriendStance
{
	RequestList = 0,
	PendingList = 1,
	FriendList = 2
}
