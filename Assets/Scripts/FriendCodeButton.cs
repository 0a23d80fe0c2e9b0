/*
 * Routes a click by the GameObject's name: Redeem submits the friend code and Back closes the
 * friend-code panel; other names do nothing.
 */
using UnityEngine;

public class FriendCodeButton : MonoBehaviour {
	void OnClick () 
	{
		switch(this.gameObject.name)
		{
		case "Redeem":
			MonoInstance<FriendCodeController>.Instance.SubmitFriendCode();
			break;
		case "Back":
			MonoInstance<FriendCodeController>.Instance.SetFriendCodePanel(false);
			break;
		}
	}
}
