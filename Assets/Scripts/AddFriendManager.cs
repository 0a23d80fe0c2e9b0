/*
 * Registers itself with the social scene controller at Start, wires the two Facebook buttons to
 * that controller's friend and invite actions, and in Init shows the logged-in panel or the
 * non-login panel according to the Facebook login state.
 */
using UnityEngine;

public class AddFriendManager : MonoBehaviour {

	public GameObject loginPanel;
	public GameObject invitePanel;
	public GameObject nonLoginpanel;
	public GameObject fbFriendButton;
	public GameObject fbInviteButton;


	void Start ()
	{
		MonoInstance<SocialSceneController>.Instance.RegisterAddFriendManager(this);
		UIEventListener.Get(fbFriendButton).onClick = FacebookFriends;
		UIEventListener.Get(fbInviteButton).onClick = FacebookInvite;
	}

	public void Init()
	{
		loginPanel.SetActive(Main.FacebookManager.isLoggedIn);
		nonLoginpanel.SetActive(!Main.FacebookManager.isLoggedIn);
	}

	public void FacebookFriends(GameObject go)
	{
		MonoInstance<SocialSceneController>.Instance.FacebookFriends();
	}


	public void FacebookInvite(GameObject go)
	{
		MonoInstance<SocialSceneController>.Instance.FacebookInvite();
	}
}
