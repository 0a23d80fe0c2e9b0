/*
 * Exposes the game server's friend endpoints as callback-based calls on one MonoSingleton
 * component. Each of the eight methods creates a fresh method object and points its monoBehaviour
 * at this component so the request coroutine runs here. It then forwards the request data and
 * callback. Results arrive only through the callback, once the request finishes.
 */
using UnityEngine;

public class FriendAPI : MonoSingleton<FriendAPI>
{
    /// <summary>
    /// Redeems a friend code. Callers can compare the returned code with
    /// FriendCodeMethodRedeem.Code.INVALID_FRIEND_CODE.
    /// </summary>
    public void FriendCodeRedeem(
        FriendCodeRedeemRequire require,
	    FriendCodeMethodRedeem.RedeemCallback callback) 
        {
        FriendCodeMethodRedeem api = new FriendCodeMethodRedeem();
        api.monoBehaviour = this;
        api.Redeem(require, callback);
    }

    /// <summary>
    /// Takes no request data, because MemberFriendMethodData sends only the default form fields.
    /// </summary>
    public void FriendData(MemberFriendMethodData.DataCallback callback)
    {
        MemberFriendMethodData api = new MemberFriendMethodData();
        api.monoBehaviour = this;
        api.Data(callback);
    }

    public void FriendSearch(FriendSearchRequire require, MemberFriendMethodSearch.SearchCallback callback)
    {
        MemberFriendMethodSearch api = new MemberFriendMethodSearch();
        api.monoBehaviour = this;
        api.Search(require, callback);
    }

    public void FriendRequest(FriendRequestRequire require, MemberFriendMethodRequest.RequestCallback callback)
    {
        MemberFriendMethodRequest api = new MemberFriendMethodRequest();
        api.monoBehaviour = this;
        api.Request(require, callback);
    }

    public void FriendAccept(FriendAcceptRequire require, MemberFriendMethodAccept.AcceptCallback callback)
    {
        MemberFriendMethodAccept api = new MemberFriendMethodAccept();
        api.monoBehaviour = this;
        api.Accept(require, callback);
    }

    public void FriendDelete(FriendDeleteRequire require, MemberFriendMethodDelete.DeleteCallback callback)
    {
        MemberFriendMethodDelete api = new MemberFriendMethodDelete();
        api.monoBehaviour = this;
        api.Delete(require, callback);
    }

    /// <summary>
    /// Fetches assist friends and strangers, again sending only the default fields.
    /// </summary>
    public void FriendStageData(MemberFriendsStageMethodData.DataCallback callback)
    {
        MemberFriendsStageMethodData api = new MemberFriendsStageMethodData();
        api.monoBehaviour = this;
        api.Data(callback);
    }

    public void FriendGift(FriendGiftRequire require, MemberFriendMethodGift.GiftCallback callback)
    {
        MemberFriendMethodGift api = new MemberFriendMethodGift();
        api.monoBehaviour = this;
        api.Gift(require, callback);
    }
}
