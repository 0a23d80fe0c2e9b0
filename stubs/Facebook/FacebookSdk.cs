// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no Facebook here. Login succeeds at once for the user named by
// the setting FACEBOOK_USER_ID (fails when it is unset); share and invite end at once as sent; the friend list (graph
// "/me/friends") holds the IDs that FACEBOOK_FRIENDS names (comma-separated).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}
	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
	public interface IGraphResult : IResult { }
	public interface IShareResult : IResult { string PostId { get; } }
	public interface IAppRequestResult : IResult { string RequestID { get; } IEnumerable<string> To { get; } }
	public interface IAppInviteResult : IResult { }

	internal class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppInviteResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
		public AccessToken AccessToken { get; set; }
		public string PostId { get; set; }
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; }
	}

	public class AccessToken
	{
		public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
		{
			TokenString = tokenString; UserId = userId; ExpirationTime = expirationTime; Permissions = permissions;
		}
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string TokenString { get; }
		public string UserId { get; }
		public DateTime ExpirationTime { get; }
		public IEnumerable<string> Permissions { get; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
		/// <summary>
		/// Fixed at "0" here; the real FB.AppId gives the app ID set in the Facebook settings.
		/// </summary>
		public static string AppId { get; private set; } = "0";

		/// <summary>
		/// Sets IsInitialized and calls onInitComplete at once, ignoring onHideUnity and
		/// authResponse; the real FB.Init completes asynchronously.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}
		/// <summary>
		/// Does nothing here; the real ActivateApp logs an app activation event.
		/// </summary>
		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);
		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);
		private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			var userId = Environment.GetEnvironmentVariable("FACEBOOK_USER_ID");
			var result = new Result();
			if (string.IsNullOrEmpty(userId)) result.Error = "No Facebook user: FACEBOOK_USER_ID is not set";
			else
			{
				AccessToken.CurrentAccessToken = new AccessToken("fb-token-" + userId, userId, DateTime.UtcNow.AddDays(60), permissions ?? new string[0]);
				result.AccessToken = AccessToken.CurrentAccessToken;
				result.ResultDictionary["user_id"] = userId;
				result.ResultDictionary["access_token"] = result.AccessToken.TokenString;
				result.RawResult = JsonConvert.SerializeObject(result.ResultDictionary);
			}
			callback?.Invoke(result);
		}
		public static void LogOut() { AccessToken.CurrentAccessToken = null; }

		// Graph calls: "/me" gives the user, "/me/friends" (and friends?fields=...) the friends from FACEBOOK_FRIENDS.
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			var result = new Result();
			// The HttpMethod and formData are ignored, so POST or DELETE queries answer like GET
			// ones; the real call sends them to the Graph API.
			var path = query.Split('?')[0].TrimEnd('/');
			if (!IsLoggedIn) result.Error = "Not logged in";
			else if (path.EndsWith("/friends"))
			{
				var friends = (Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS") ?? "").Split(',').Select(id => id.Trim()).Where(id => id.Length > 0)
					.Select(id => (object)new Dictionary<string, object> { { "id", id } }).ToList();
				result.ResultDictionary["data"] = friends;
				result.ResultDictionary["summary"] = new Dictionary<string, object> { { "total_count", friends.Count } };
			}
			else if (path == "/me" || path == "me") result.ResultDictionary["id"] = AccessToken.CurrentAccessToken.UserId;
			else result.Error = "Unsupported graph query in the stand-in: " + query;
			if (result.Error == null) result.RawResult = JsonConvert.SerializeObject(result.ResultDictionary);
			callback?.Invoke(result);
		}

		/// <summary>
		/// Opens no dialog and ignores every argument but the callback; the real ShareLink shows
		/// the share dialog.
		/// </summary>
		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			var result = new Result { PostId = Guid.NewGuid().ToString("N") };
			result.ResultDictionary["postId"] = result.PostId;
			result.RawResult = JsonConvert.SerializeObject(result.ResultDictionary);
			callback?.Invoke(result);
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			var result = new Result { RequestID = Guid.NewGuid().ToString("N"), To = to ?? new string[0] };
			result.ResultDictionary["request"] = result.RequestID;
			result.ResultDictionary["to"] = string.Join(",", result.To);
			result.RawResult = JsonConvert.SerializeObject(result.ResultDictionary);
			callback?.Invoke(result);
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				var result = new Result();
				result.ResultDictionary["didComplete"] = true;
				result.RawResult = JsonConvert.SerializeObject(result.ResultDictionary);
				callback?.Invoke(result);
			}
		}
	}
}
