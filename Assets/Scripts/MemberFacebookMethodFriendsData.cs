/*
 * Posts a list of Facebook IDs to member.facebook.friends.data and converts the reply's
 * member.facebookFriends array into Friend objects. FacebookAPI calls it after collecting those
 * IDs from Facebook. The callback gets the parsed FacebookFriendsData on a success code and null
 * otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemberFacebookMethodFriendsData : MemberAPI_Method
{
    public delegate void DataCallback(int code, string message, FacebookFriendsData fbFriendsData = null);

    public class Code : API_Code
    {
    }

    public DataCallback callback { get; set; }

    public override string methodName
    {
        get
        {
            return "member.facebook.friends.data";
        }
    }

    public void Data(MemberFacebookFriendsDataRequest requestData, DataCallback callback)
    {
        this.callback = callback;
        WWWRequestForm wwwRequestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(wwwRequestForm);
        wwwRequestForm.AddField("FBIDs", requestData.FBIDs);

        WWWRequest wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, wwwRequestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest));
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "FBIDs");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        FacebookFriendsData facebookFriendData = null;
        // The reply is parsed only on a success code. On any other code the callback receives null
        // data along with the server's code and message.
        if (API_Code.CodeIsSuccess(code))
        {
            facebookFriendData = GetFacebookFriendsData(result["member"]);
        }
        callback(code, message, facebookFriendData);
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message, null);
    }
    /// <summary>
    /// Each entry is parsed by MemberFriendMethodDataParser.ParseFriendData, then marked
    /// FriendStance.RequestList and given its FBID. An empty facebookFriends array yields an empty
    /// list, not null.
    /// </summary>
    FacebookFriendsData GetFacebookFriendsData(JSONObject memberJson)
    {
        List<JSONObject> fbFriendsJson = memberJson["facebookFriends"].GetJsonObjectList();
        List<Friend> friendList = new List<Friend>();

        fbFriendsJson.ForEach((fbFriend) =>
        {
            Friend friend = MemberFriendMethodDataParser.ParseFriendData(fbFriend);
            friend.friendStance = FriendStance.RequestList;

            friend.FBID = fbFriend["FBID"].GetString(false);
            friendList.Add(friend);

        });

        FacebookFriendsData data = new FacebookFriendsData(friendList);

        return data;
    }
}
