using System;
using System.Collections.Generic;
using UnityEngine;

// The social scene (Home's social button): the friend list, the requests to accept, the search, and the Facebook friends to ask or to invite.
public class SocialSceneController : MonoInstance<SocialSceneController>
{
	public RequestFriendsPopup requestFriendsPopup;
	public UIGrid pendingGrid;
	public GameObject friendAvatarPrefab;
	public UIInput searchInput;

	private AddFriendManager addFriendManager;
	private FriendListManager friendListManager;

	private void Start()
	{
		// The popup starts hidden. OnFriendData refreshes the search only while the popup is
		// shown.
		requestFriendsPopup.gameObject.SetActive(false);
		MonoInstance<StatusBar>.Instance.Init();
		MonoInstance<StatusBar>.Instance.AddOnClickToBackButton(delegate
		{
			Main.GameManager.ChangeScene(GameManager.Scene.Home);
		});
		Init();
	}

	public void RegisterAddFriendManager(AddFriendManager manager)
	{
		addFriendManager = manager;
	}

	public void RegisterFriendListManager(FriendListManager manager)
	{
		friendListManager = manager;
	}

	// Opens the panel: the friend list from the member's friends data.
	public void Init()
	{
		// OnFriendData calls both managers, so they must be registered before the response
		// arrives.
		MonoSingleton<FriendAPI>.Instance.FriendData(OnFriendData);
	}

	public void OnFriendData(int code, string message, MemberFriendData memberFriendData)
	{
		if (API_Code.CodeIsSuccess(code))
		{
			// The container is updated first so that both managers read the new data in Init.
			Singleton<FriendsModelContainer>.Instance.SetMemberFriendData(memberFriendData);
			friendListManager.Init();
			addFriendManager.Init();
			DrawPending(memberFriendData.pendingData);
			if (requestFriendsPopup.gameObject.activeSelf)
			{
				requestFriendsPopup.RefreshSearch();
			}
		}
		else
		{
			APIAlertDialog.ShowWithConfirmButtonAction(code, message);
		}
	}

	// The requests other players sent, each with its accept button.
	private void DrawPending(List<Friend> pendingData)
	{
		// Old avatars are cleared first, so repeated refreshes don't duplicate the pending
		// entries.
		MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(pendingGrid.gameObject);
		pendingData.ForEach(friend =>
		{
			SocialFriendAvatar avatar = MonoSingleton<GameObjectUtil>.Instance.AddChild(pendingGrid.gameObject, friendAvatarPrefab).GetComponent<SocialFriendAvatar>();
			avatar.DrawFriend(friend, true, false);
			UIEventListener.Get(avatar.acceptButton).onClick = delegate
			{
				AcceptFriend(friend);
			};
		});
		// Enabling the grid lets it lay out the children just added.
		pendingGrid.enabled = true;
	}

	// The search button: the ID or name typed in the search field.
	public void SearchTyped()
	{
		SearchFriend(searchInput.value);
	}

	// The players found by ID or name, to send a friend request to.
	public void SearchFriend(string keyword)
	{
		MonoSingleton<FriendAPI>.Instance.FriendSearch(new FriendSearchRequire(keyword), delegate(int code, string message, FriendSearchData friendSearchData)
		{
			if (API_Code.CodeIsSuccess(code))
			{
				requestFriendsPopup.Init(friendSearchData.searchFriendList);
			}
			else
			{
				APIAlertDialog.ShowWithConfirmButtonAction(code, message);
			}
		});
	}

	public void AcceptFriend(Friend friend)
	{
		// Reuses OnFriendData, so accepting a request redraws the friends, the managers and the
		// pending list.
		MonoSingleton<FriendAPI>.Instance.FriendAccept(new FriendAcceptRequire(friend.memberfriendID), OnFriendData);
	}

	public void FacebookFriends()
	{
		MonoSingleton<FacebookAPI>.Instance.GetFriendList().Done(delegate
		{
			// The popup gets a copy, so changes to its list leave fbFriendsList untouched.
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
		// Every rejection is assumed to be a FacebookException. Any other exception type makes
		// this cast throw.
		FacebookException facebookException = (FacebookException)e;
		APIAlertDialog.ShowErrorPopup(facebookException.Code, facebookException.Message, DialogButtonType.Confirm);
	}
}
