/*
 * Holds assist friends and assist strangers from member.friends.stage.data.
 */
using System.Collections.Generic;

public class MemberFriendStageData {
    public List<Friend> assistFriends;
    public List<Friend> assistStranger;
}
