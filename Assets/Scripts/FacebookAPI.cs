/*
 * Wraps Facebook login, logout, account binding, app invites and friend lookups as RSG promises so
 * callers can chain them. Each promise-returning method starts either a Facebook call through
 * Main.FacebookManager or a game-server request through a fresh method object. It then resolves,
 * or rejects with a FacebookException carrying the code and message. GetFriendList runs two steps
 * in a fixed order: FBFriendsList stores the Facebook friend IDs in FBIDs, and FacebookFriendsList
 * sends those IDs to the game server and stores the returned friends in FriendsModelContainer.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;

public class FacebookAPI : MonoSingleton<FacebookAPI>
{
    /// <summary>
    /// Toggles the Facebook session. When already logged in it only logs out. Otherwise it logs in
    /// and, only if login resolves, binds the Facebook user to the game account. A rejected login
    /// skips binding, and the returned promise stays rejected.
    /// </summary>
    public IPromise CheckFacebookLogin()
    {
        if (Main.FacebookManager.isLoggedIn)
        {
            return Logout();
        }
        else
        {
            return Login().Then(() =>
            {
                return FacebookBinding();
            });
        }
    }

    IPromise FacebookBinding()
    {    
        // Resolves on a success code from the server and rejects with the server's code and
        // message otherwise. The request is built from Main.FacebookManager.CurrentUser.UserId,
        // which is why CheckFacebookLogin runs this only after Login resolves.
        var promise = new Promise((resolve, reject) =>
        {
            MemberFacebookBindingRequest request = new MemberFacebookBindingRequest(Main.FacebookManager.CurrentUser.UserId);

            FacebookBinding(request, (int code, string message) =>
            {
                if (API_Code.CodeIsSuccess(code))
                {
                    resolve();
                }
                else
                {
                    reject(new FacebookException(code, message));

                }
            });
        });

        return promise;
    }

    void FacebookBinding(MemberFacebookBindingRequest request, MemberFacebookMethodBinding.BindingCallback callback)
    {
        // A new method object per call keeps each request's stored callback separate.
        // monoBehaviour must point at this component because the request runs as a coroutine
        // started on it.
        MemberFacebookMethodBinding api = new MemberFacebookMethodBinding();
        api.monoBehaviour = this;
        api.FacebookBinding(request, callback);
    }


    public IPromise GetFriendList()
    {
        // FacebookFriendsList reads the FBIDs field, so it has to run only after FBFriendsList has
        // filled it; before that the field is null.
        return FBFriendsList().Then(() =>
        {
            return FacebookFriendsList();
        });
    }

    IPromise FacebookFriendsList()
    {
        var promise = new Promise((resolve, reject) =>
        {
            MemberFacebookFriendsDataRequest request = new MemberFacebookFriendsDataRequest(FBIDs.ToArray());

            FacebookFriendsList(request, (int code, string message, FacebookFriendsData fbFriendsData) =>
            {
                if (API_Code.CodeIsSuccess(code))
                {
                    //Store fb User Data
                    
                    Singleton<FriendsModelContainer>.Instance.SetFbfriendsList(fbFriendsData.friendList);

                    resolve();
                }
                else
                {
                    reject(new FacebookException(code, message));
                }
            });
        });

        return promise;
    }
    /// <summary>
    /// Facebook friend IDs from the latest FBFriendsList call, shared with FacebookFriendsList. It
    /// is null until that call succeeds or gets code 300.
    /// </summary>
    List<string> FBIDs;

    void FacebookFriendsList(MemberFacebookFriendsDataRequest request, MemberFacebookMethodFriendsData.DataCallback callback)
    {
        MemberFacebookMethodFriendsData api = new MemberFacebookMethodFriendsData();
        api.monoBehaviour = this;
        api.Data(request, callback);
    }

    IPromise Login()
    {
        var promise = new Promise((resolve, reject) =>
        {
            Main.FacebookManager.Login((int code, string message) =>
            {
                if (FB_Code.CodeIsSuccess(code))
                {
                    resolve();
                }
                else
                {
                    reject(new FacebookException(code, message));
                }
            });

        });


        // In RSG promises a Catch handler that returns normally resolves the promise it returns.
        // Rethrowing keeps a failed login rejected, so CheckFacebookLogin does not go on to
        // binding.
        return promise.Catch((e) => {
            //e always about FacebookException
            throw e;
        });
    }
    IPromise Logout()
    {
        // Resolves as soon as Main.FacebookManager.Logout returns, without checking any result.
        var promise = new Promise((resolve, reject) =>
        {
            Main.FacebookManager.Logout();
            resolve();
        });

        return promise;
    }
    public IPromise InviteFriend()
    {
        var promise = new Promise((resolve, reject) =>
        {            
            // Completes with the result of the Facebook app invite alone; the game server is not
            // contacted.
            Main.FacebookManager.AppInvite((int code, string message) =>
            {
                if (FB_Code.CodeIsSuccess(code))
                {
                    resolve();
                }
                else
                {
                    reject(new FacebookException(code, message));
                }
            });
        });

        return promise;
    }


    IPromise FBFriendsList()
    {
        var promise = new Promise((resolve, reject) =>
        {
            Main.FacebookManager.GetAppFriendList((int code, string message, JSONObject data) =>
            {
                if (FB_Code.CodeIsSuccess(code))
                {
                    Debug.Log(data.Print(true));

                    // FBIDs is replaced by a new list on every success, so repeated calls do not
                    // pile up IDs. Each entry of the response's data array adds its id string, in
                    // order.
                    List<JSONObject> fbData = data["data"].GetJsonObjectList();
                    FBIDs = new List<string>();
                    fbData.ForEach((fbidJson) =>
                    {
                        FBIDs.Add(fbidJson["id"].GetString(false));

                    });


                    resolve();
                }

                //Don't reject because the new User will not friends with anyone at first time
                else if (code == 300)
                {
                    // Code 300 still leaves FBIDs as an empty, non-null list, so
                    // FacebookFriendsList then sends an empty ID array instead of failing.
                    FBIDs = new List<string>();

                    resolve();
                }

                else
                {
                    reject(new FacebookException(code, message));
                }
            });
        });

        return promise;
    }
}
