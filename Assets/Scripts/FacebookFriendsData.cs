/*
 * Wraps a list of Friend objects, stored exactly as given.
 */
using System.Collections.Generic;

public class FacebookFriendsData
{
	public List<Friend> friendList;

	public FacebookFriendsData(List<Friend> friendList)
	{
		this.friendList = friendList;
	}
}
