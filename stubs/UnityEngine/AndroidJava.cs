// Plain stand-in of the DraneMex Android plugin (sign-in and payment), reached through UnityEngine.AndroidJavaClass/AndroidJavaObject:
// each call answers at once, as the plugin does, by sending the result message to the GameObject named by `init`.
// Sign-in and binding succeed for DRANEMEX_USER_ID / DRANEMEX_TOKEN (defaults "player1" / "token1"); logout succeeds;
// payments and top-ups always come back unpaid.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static string receiver;      // the GameObject named by init
		static bool initialised, loggedOut; // the plugin's user stays signed in until a logout
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) is string v && v != "" ? v : fallback;
		static string Account() => JsonConvert.SerializeObject(new { userId = Setting("DRANEMEX_USER_ID", "player1"), token = Setting("DRANEMEX_TOKEN", "token1") });
		static void Answer(string method, string arg)
		{
			var target = receiver == null ? null : GameObject.Find(receiver);
			if (target == null) { Debug.LogWarning($"DraneMex plugin: no receiver '{receiver}' for {method}"); return; }
			target.SendMessage(method, arg);
		}
		static object Plugin(string method, object[] args)
		{
			switch (method)
			{
				case "init": receiver = args.Length > 0 ? args[0] as string : null; initialised = true; break;
				case "isInit": return initialised;
				case "getLoginStatus": return !initialised ? 0 : loggedOut ? 2 : 1;
				case "requestLoginDranemexWithPackageName":
				case "requestAutoLoginDraneMexWithPackageName":
					loggedOut = false; Answer("OnRequestLoginDraneMexWithPackageNameSuccess", Account()); break;
				case "getReceiveParameterWithIntent":
					if (!loggedOut) Answer("OnRequestReceiveSuccess", Account()); else Answer("OnRequestReceiveFailure", "No sign-in parameter");
					break;
				case "requestLogoutDraneMex": loggedOut = true; Answer("OnRequestLogoutDraneMexSuccess", "Logged out"); break;
				case "requestBindAccount": loggedOut = false; Answer("OnRequestBindAccountSuccess", Account()); break;
				case "requestWebTopup": Answer("OnRequestWebTopupFailure", "Top-up not paid"); break;
				case "requestWalletPayment": Answer("OnRequestWalletPaymentFAILURE", "Payment not paid"); break;
				case "requestPayment": Answer("OnRequestPaymentFailure", "Payment not paid"); break;
				// initPartnerCode, useSandbox, initPayment, initWalletPayment, initPaymentAndWalletPayment: settings only.
			}
			return null;
		}
		static T As<T>(object v) => v is T t ? t : default(T);

		public void Call(string methodName, params object[] args) => Plugin(methodName, args ?? new object[0]);
		public T Call<T>(string methodName, params object[] args) => As<T>(Plugin(methodName, args ?? new object[0]));
		public void CallStatic(string methodName, params object[] args) => Plugin(methodName, args ?? new object[0]);
		public T CallStatic<T>(string methodName, params object[] args) => As<T>(Plugin(methodName, args ?? new object[0]));
		// UnityPlayer.currentActivity is the plugin's activity.
		public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("currentActivity") : default(T);
		public T Get<T>(string fieldName) => GetStatic<T>(fieldName);
		public void SetStatic<T>(string fieldName, T val) { }
		public void Set<T>(string fieldName, T val) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception inner) : base(message, inner) { }
	}
}
