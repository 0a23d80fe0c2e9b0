/*
 * On click, asks the Facebook API singleton to open a friend invite; success does nothing visible,
 * and a failure shows the Facebook error code and message in a confirm popup.
 */
using UnityEngine;
using System;

public class FacebookInviteFriendsButton : MonoBehaviour {
	void OnClick()
	{
		CallInviteFriendFacebook();
	}
	
	void CallInviteFriendFacebook()
	{
		Action onDone = () =>
		{
		};
		
		Action<Exception> onFail = (e) =>
		{
			// The cast expects every failure passed here to be a FacebookException, so that its
			// Code can be shown.
			FacebookException fbe = (FacebookException)e;
			APIAlertDialog.ShowErrorPopup(fbe.Code, fbe.Message, DialogButtonType.Confirm);
			
			return;
		};
		
		MonoSingleton<FacebookAPI>.Instance.InviteFriend()
			.Done(onDone, onFail);
	}
	
	void CallGetFriendsListFacebook()
	{
		Action onDone = () =>
		{
		};
		
		Action<Exception> onFail = (e) =>
		{
			FacebookException fbe = (FacebookException)e;
			APIAlertDialog.ShowErrorPopup(fbe.Code, fbe.Message, DialogButtonType.Confirm);
			
			return;
		};
		
		MonoSingleton<FacebookAPI>.Instance.GetFriendList()
			.Done(onDone, onFail);
	}
}
