/*
 * Holds the Friend list parsed from a member.friends.search reply.
 */
using System.Collections.Generic;

public class FriendSearchData
{
    public List<Friend> searchFriendList;
}
