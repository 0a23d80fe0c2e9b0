/*
 * The friend-code input registers itself with the controller at start. On submit, it strips NGUI
 * symbol markup from the typed text and stores the result as the controller's friendCode.
 */
using UnityEngine;

public class FriendCodeInput : MonoBehaviour {
	public UIInput input;
	// Use this for initialization
	void Start () {
		MonoInstance<FriendCodeController>.Instance.RegisterFriendCodeInput(this);
	}
	
	public void OnSubmit()
	{
		if(input.value.IsNotNull())
		{
			string stripKeyboardSymbol = NGUIText.StripSymbols(input.value);
			if(!string.IsNullOrEmpty(this.name))
			{
				MonoInstance<FriendCodeController>.Instance.friendCode = stripKeyboardSymbol;
			}
		}
	}
}
