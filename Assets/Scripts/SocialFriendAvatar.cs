/*
 * Draws one player and wires its buttons to FriendAPI calls. Init, called from the reuse scroll,
 * draws a found player with level and request button and binds the request. SetFriendsButton binds
 * gift and delete for a listed friend. SocialSceneController.DrawPending calls DrawFriend and
 * binds the accept button itself. Each reply goes through OnFriendDataChanged, which hides the
 * request button on success and passes the result to SocialSceneController.OnFriendData to redraw
 * the lists.
 */
using UnityEngine;

// A player's thumb in the social panel: a friend with gift and delete buttons, or a player found to send a friend request to.
public class SocialFriendAvatar : AbstractReuseScrollItem
{
	public GameObject avatar;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public GameObject requestButton;
	public GameObject giftButton;
	public GameObject deleteButton;
	public GameObject acceptButton;
	public Friend friend;

	public override void Init(AbstractThumbData data)
	{
		Friend found = (Friend)data;
		DrawFriend(found, true, true);
		// onClick is assigned, not added, so a reused item replaces its old binding instead of
		// stacking requests.
		UIEventListener.Get(requestButton).onClick = delegate
		{
			MonoSingleton<FriendAPI>.Instance.FriendRequest(new FriendRequestRequire(found.memberID), OnFriendDataChanged);
		};
	}

	public override void Clear()
	{
		friend = null;
	}

	public void DrawFriend(Friend friend, bool isShowLevel, bool isShowRequest)
	{
		this.friend = friend;
		nameLabel.text = friend.name;
		levelLabel.gameObject.SetActive(isShowLevel);
		levelLabel.text = "Lv." + friend.level;
		requestButton.SetActive(isShowRequest);
	}

	public void SetFriendsButton(Friend friend)
	{
		UIEventListener.Get(giftButton).onClick = delegate
		{
			MonoSingleton<FriendAPI>.Instance.FriendGift(new FriendGiftRequire(friend.memberfriendID), OnFriendDataChanged);
		};
		UIEventListener.Get(deleteButton).onClick = delegate
		{
			AlertDialog.ShowYesNoPopup(Localization.Get("dialog_friend_delete_title"), string.Format(Localization.Get("dialog_friend_delete_detail"), friend.name), delegate
			{
				MonoSingleton<FriendAPI>.Instance.FriendDelete(new FriendDeleteRequire(friend.memberfriendID), OnFriendDataChanged);
			});
		};
	}

	private void OnFriendDataChanged(int code, string message, MemberFriendData memberFriendData)
	{
		if (API_Code.CodeIsSuccess(code))
		{
			requestButton.SetActive(false);
		}
		MonoInstance<SocialSceneController>.Instance.OnFriendData(code, message, memberFriendData);
	}
}
