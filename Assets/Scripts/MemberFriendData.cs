/*
 * Holds the parsed friend, pending and request lists from a member reply.
 */
using System.Collections.Generic;

public class MemberFriendData 
{
    public List<Friend> friendData;
    public List<Friend> pendingData;
    public List<Friend> requestData;
}
