/*
 * Initializes the Facebook SDK when the component wakes, then passes sign-in, app invites, friend
 * lookups and link shares on to it. Each SDK result is reduced by GetCode and GetMessage, which
 * check for a cancel before an error. The friend lookup also checks the data list, and only on
 * success parses the raw answer into a JSONObject.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

// Facebook sign-in, invites, friends and sharing; every answer comes back as an FB_Code.
public class FacebookManager : MonoBehaviour
{
	public delegate void FacebookCallback(int code, string message);

	public delegate void FacebookDataCallback(int code, string message, JSONObject data);

	private static readonly List<string> READ_PERMISSIONS = new List<string> { "public_profile", "user_friends" };

	public bool isLoggedIn
	{
		get { return FB.IsLoggedIn; }
	}

	public AccessToken CurrentUser
	{
		get { return AccessToken.CurrentAccessToken; }
	}

	private void Awake()
	{
		// The guard stops a second instance from initializing again; ActivateApp is passed as the
		// callback for when Init completes.
		if (!FB.IsInitialized)
		{
			FB.Init(FB.ActivateApp);
		}
	}

	public void Login(FacebookCallback callback)
	{
		FB.LogInWithReadPermissions(READ_PERMISSIONS, result => callback(GetCode(result), GetMessage(result)));
	}

	public void Logout()
	{
		FB.LogOut();
	}

	public void AppInvite(FacebookCallback callback)
	{
		FB.Mobile.AppInvite(new Uri(PGConstants.FACEBOOK_APP_LINK_URL), new Uri(PGConstants.FACEBOOK_PHOTO_URL), result => callback(GetCode(result), GetMessage(result)));
	}

	// The player's Facebook friends who play the game: {"data": [{"id": ...}, ...]}; NO_FRIENDS when there is none.
	public void GetAppFriendList(FacebookDataCallback callback)
	{
		FB.API("/me/friends", HttpMethod.GET, result =>
		{
			int code = GetCode(result);
			object data = null;
			// A success becomes NO_FRIENDS if there is no result dictionary, no data key, data
			// that is not a list, or an empty list, as in {"data": []}.
			if (API_Code.CodeIsSuccess(code) && (result.ResultDictionary == null || !result.ResultDictionary.TryGetValue("data", out data) || !(data is List<object>) || ((List<object>)data).Count == 0))
			{
				code = FB_Code.NO_FRIENDS;
			}
			// Only a success carries the parsed raw answer; every failure passes null.
			callback(code, GetMessage(result), API_Code.CodeIsSuccess(code) ? new JSONObject(result.RawResult) : null);
		});
	}

	public void ShareLink(string contentTitle, string message)
	{
		// The outcome of the share is only logged, and no caller is told.
		FB.ShareLink(new Uri(PGConstants.FACEBOOK_SHARE_URL), contentTitle, message, new Uri(PGConstants.FACEBOOK_PHOTO_URL), result =>
		{
			Debug.Log("Facebook share: " + GetMessage(result));
		});
	}

	private static int GetCode(IResult result)
	{
		// Cancel is checked first, so a cancelled result that also has error text still reads
		// CANCELLED.
		if (result.Cancelled)
		{
			return FB_Code.CANCELLED;
		}
		return string.IsNullOrEmpty(result.Error) ? FB_Code.SUCCESS : FB_Code.ERROR;
	}

	private static string GetMessage(IResult result)
	{
		// Returns "Cancelled" first, then the error text, then the raw answer; a success with no
		// error therefore gives RawResult.
		return result.Cancelled ? "Cancelled" : result.Error ?? result.RawResult;
	}
}
