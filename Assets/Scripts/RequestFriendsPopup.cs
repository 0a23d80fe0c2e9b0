/*
 * Shows a list of searched members in a reusable scroll view, with the player, current friends,
 * pending and requested members filtered out. Init activates the popup and calls RefreshSearch,
 * which turns off the scroll panel and each avatar's clipping panel and starts a loading dialog.
 * The WaitForSec coroutine turns those panels back on after 0.1 seconds and then stops the loading
 * dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Request friend popup.
/// </summary>
public class RequestFriendsPopup : MonoBehaviour
{

	public GameObject friendAvatarPrefab;

	public GameObject backButton;

	public ReuseScrollView scroll;

	public UIGrid grid;

	public APILoadingDialog loading;

	private List<Friend> searchList;

	void Start ()
	{
		UIEventListener.Get(backButton).onClick = this.Close;
	}

	public void Close(GameObject go)
	{
		gameObject.SetActive(false);
	}

	public void Init(List<Friend> searchList)
	{
		gameObject.SetActive(true);
		this.searchList = searchList;
		RefreshSearch();
	}

	public void RefreshSearch()
	{	
		MemberFriendData friendData = Singleton<FriendsModelContainer>.Instance.memberFriendData;
		scroll.GetComponent<UIPanel>().enabled = false;
		SetMaskedStatus(false);

		loading = new APILoadingDialog ();
		loading.StartAPILoading (null);
		// RemoveAll edits the list passed to Init in place, so the caller's list loses these
		// entries too.
		searchList.RemoveAll(f1 => Main.GameManager.player.memberID == f1.memberID || AnyOf(friendData.friendData, f1.memberID) || AnyOf(friendData.pendingData, f1.memberID) || AnyOf(friendData.requestData, f1.memberID));
		scroll.Init(new List<AbstractThumbData>(searchList.ToArray()), null, type: 0);
		ResetScrollView();
	}

	private bool AnyOf(List<Friend> friends, int memberID)
	{
		return friends.Any(friend => friend.memberID == memberID);
	}

	private void SetMaskedStatus(bool isActive)
	{
		grid.GetChildList().ForEach(delegate(Transform x) 
		{
			SocialFriendAvatar avatar = x.GetComponent<SocialFriendAvatar>();
			
			if (avatar.IsNotNull()) 
			{
				avatar.avatar.transform.parent.GetComponent<UIPanel>().enabled = isActive;
			}
		});
	}

	public void ResetScrollView()
	{
		grid.enabled = true;
		StartCoroutine("WaitForSec");
	}

	private IEnumerator WaitForSec()
	{
		yield return new WaitForSeconds(0.1f);
		SetMaskedStatus(true);
		scroll.GetComponent<UIPanel>().enabled = true;
		loading.StopAPILoading(null);
	}
}
