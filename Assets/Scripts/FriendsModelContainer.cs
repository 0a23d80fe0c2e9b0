/*
 * Holds, as a singleton, the member's friend data and fbFriendsList. Each is set only through its
 * setter, which stores the given reference, and stays null until then.
 */
using System.Collections.Generic;

public class FriendsModelContainer : Singleton<FriendsModelContainer> {

    public List<Friend> fbFriendsList { get; private set; }
    public MemberFriendData memberFriendData { get; private set; }

    /////////////////////////////////////define////////////////////////////////////////////

    public FriendsModelContainer() { }

    /////////////////////////////////////methods///////////////////////////////////////////

    public void SetMemberFriendData(MemberFriendData memberFriendData) {
        this.memberFriendData = memberFriendData;
    }

    public void SetFbfriendsList(List<Friend> fbFriendsList) {
        this.fbFriendsList = fbFriendsList;
    }
}
