using System;
using System.Collections.Generic;
using UnityEngine;

// The social panel: the friend list, and the Facebook friends to ask or to invite.
public class SocialSceneController : MonoInstance<SocialSceneController>
{
	public RequestFriendsPopup requestFriendsPopup;

	private AddFriendManager addFriendManager;
	private FriendListManager friendListManager;

	public void RegisterAddFriendManager(AddFriendManager manager)
	{
		addFriendManager = manager;
	}

	public void RegisterFriendListManager(FriendListManager manager)
	{
		friendListManager = manager;
	}

	public void FacebookFriends()
	{
		MonoSingleton<FacebookAPI>.Instance.GetFriendList().Done(delegate
		{
			requestFriendsPopup.Init(new List<Friend>(Singleton<FriendsModelContainer>.Instance.fbFriendsList));
		}, ShowFacebookError);
	}

	public void FacebookInvite()
	{
		MonoSingleton<FacebookAPI>.Instance.InviteFriend().Done(delegate
		{
			addFriendManager.Init();
		}, ShowFacebookError);
	}

	private void ShowFacebookError(Exception e)
	{
		FacebookException facebookException = (FacebookException)e;
		APIAlertDialog.ShowErrorPopup(facebookException.Code, facebookException.Message, DialogButtonType.Confirm);
	}
}
