/*
 * Searches players by keyword through member.friends.search and returns the matches as Friend
 * objects in FriendSearchData. Search posts the keyword with the default fields and starts the
 * coroutine. OnRequestDataSuccess parses only success replies and reports parse exceptions as code
 * 500 through the same callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MemberFriendMethodSearch : MemberAPI_Method
{
    public delegate void SearchCallback(int code, string message, FriendSearchData friendSearchData = null);

    public class Code : API_Code
    {
    }

    public SearchCallback callback { get; set; }

    public override string methodName
    {
        get
        {
            return "member.friends.search";
        }
    }

    public void Search(FriendSearchRequire require, SearchCallback callback)
    {
        this.callback = callback;
        WWWRequestForm wwwRequestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(wwwRequestForm);
        // The keyword is sent as given. ValidateServerRequestForm adds the keyword key to the base
        // checks.
        wwwRequestForm.AddField("keyword", require.keyword);

        WWWRequest wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, wwwRequestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest));
    }

    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "keyword");
    }

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        FriendSearchData friendSearchData = null;
        if (API_Code.CodeIsSuccess(code))
        {
            try
            {
                // The matches are read from searchFriends at the top level of the result, not from
                // a member object as the friend list methods do.
                friendSearchData = GetFriendSearchData(result);

            }
            catch (Exception e)
            {
                code = 500;
                message = e.Message;
            }
        }

        callback(code, message, friendSearchData);
    }

    public override void OnRequestDataFailed(int code, string message = null)
    {
        callback(code, message);
    }

    /// <summary>
    /// Every match is built by ParseFriendData and marked FriendStance.RequestList, with no
    /// memberFriendID set. An empty searchFriends array gives an empty list rather than null.
    /// </summary>
    FriendSearchData GetFriendSearchData(JSONObject result)
    {
        List<JSONObject> searchFriendsJson = result["searchFriends"].GetJsonObjectList();
        List<Friend> searchFriendList = new List<Friend>();

        searchFriendsJson.ForEach((friendJson) =>
        {
            Friend friend = MemberFriendMethodDataParser.ParseFriendData(friendJson);
            friend.friendStance = FriendStance.RequestList;
            searchFriendList.Add(friend);

        });

        FriendSearchData data = new FriendSearchData()
        {
            searchFriendList = searchFriendList
        };

        return data;
    }

}
