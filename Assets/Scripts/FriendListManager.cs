/*
 * Fills a grid with one avatar per friend from the shared friends model. On Start the component
 * registers itself with the social scene controller. Init then either draws the avatars with a
 * friend-count label or hides the label and shows the empty banner.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FriendListManager : MonoBehaviour
{

	/**
	*  Unity property
	*		Do not modify these.
	*/
	public GameObject friendAvatarPrefab;
	public GameObject emptyListBanner;
	public UIGrid grid;
	public UILabel friendCount;


	void Start()
	{
		MonoInstance<SocialSceneController>.Instance.RegisterFriendListManager(this);
	}

	/**
	*  Initializes FriendListManager.
	*/
	public void Init()
	{
		// Clearing the old children first keeps repeated Init calls from stacking duplicate
		// avatars.
		MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(grid.gameObject);
		List<Friend> memberFriendData = Singleton<FriendsModelContainer>.Instance.memberFriendData.friendData;
		if (memberFriendData.Count > 0)
		{
			emptyListBanner.SetActive(false);
			memberFriendData.ForEach(friend =>
		    {
			    SocialFriendAvatar component = MonoSingleton<GameObjectUtil>.Instance.AddChild(grid.gameObject, friendAvatarPrefab).GetComponent<SocialFriendAvatar>();
			    component.DrawFriend(friend, true, false);
			    component.SetFriendsButton(friend);
		    });
			friendCount.gameObject.SetActive(true);
			// Shows the friend count against the player's maximum, so three friends with a maximum
			// of fifty reads "3/50".
			friendCount.text = string.Format("{0}/{1}", memberFriendData.Count, (object)Main.GameManager.player.baseLevelStatus.maxFriends);
			ResetScrollView();
			return;
		}
		// Reached only when the list is empty.
		friendCount.gameObject.SetActive(false);
		emptyListBanner.SetActive(true);
	}

	/**
	*  Re-enables the grid.
	*/
	public void ResetScrollView()
	{
		grid.enabled = true;
	}

}
