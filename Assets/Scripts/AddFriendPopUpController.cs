using System;

// After a battle with a helper who is not yet a friend: offers to send the helper a friend request.
public class AddFriendPopUpController : MonoInstance<AddFriendPopUpController>
{
	/// <summary>
	/// The callback ends every path: after No, after a sent request, or after Cancel on the retry
	/// popup.
	/// </summary>
	public void Init(Friend friend, Action callback)
	{
		AlertDialog.ShowYesNoPopup(Localization.Get("dialog_add_friend_title"), string.Format(Localization.Get("dialog_add_friend_detail"), friend.name), delegate
		{
			SendRequest(friend, callback);
		}, delegate
		{
			callback();
		});
	}

	private void SendRequest(Friend friend, Action callback)
	{
		APILoadingDialog loading = new APILoadingDialog();
		loading.StartAPILoading();
		MonoSingleton<FriendAPI>.Instance.FriendRequest(new FriendRequestRequire(friend.memberID), delegate(int code, string message, MemberFriendData memberFriendData)
		{
			// The overlay comes down before any result or retry popup appears. Each retry opens a
			// new overlay.
			loading.StopAPILoading();
			if (API_Code.CodeIsSuccess(code))
			{
				callback();
			}
			else
			{
				APIAlertDialog.ShowWithYesNoButtonAction(code, message, delegate
				{
					SendRequest(friend, callback);
				}, delegate
				{
					callback();
				});
			}
		});
	}
}
