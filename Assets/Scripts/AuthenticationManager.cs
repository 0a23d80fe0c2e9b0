/*
 * Login checks that the terms were accepted, runs the server-status check and then asks
 * DraneMexSDK for an auto or full sign-in. The SDK callbacks only store the ID, token or failure
 * in static fields. WaitCallbackFromDraneMex consumes those fields. A successful member login
 * saves the credentials, creates the Player and runs the data loaders in sequence before the scene
 * changes.
 */
using System;
using System.Collections.Generic;
using RSG;
using UnityEngine;

// Sign-in through DraneMex, then member.login and the member's data; the DraneMex user ID and token are kept by SaveManager.
public class AuthenticationManager : MonoBehaviour
{
	public const string PARTNER_CODE = "PG";
	public const string LOGIN_ACTION = "login";

	/// <summary>
	/// Set by the SDK callbacks and emptied by WaitCallbackFromDraneMex. Each value is used once,
	/// so one sign-in leads to one member login.
	/// </summary>
	private static string signedInUserID;
	private static string signedInToken;
	private static string signInFailure;

	public static bool IsLoggedIn()
	{
		// A non-empty saved user ID, for example from an earlier session, makes SignInDraneMex
		// choose auto sign-in.
		return Singleton<SaveManager>.Instance.userID != string.Empty;
	}

	private void Start()
	{
		// The SDK's GameObject: the plugin calls back on it by name.
		DraneMexSDK sdk = MonoSingleton<DraneMexSDK>.Instance;
	}

	// Polled by the login scene: the tap to start begins the sign-in; once DraneMex has answered, the member logs in.
	public static void WaitCallbackFromDraneMex()
	{
		GameObject tapToStart = MonoInstance<LoginSceneController>.Instance.tapToStart;
		// The handler is attached only while the tap area is visible and has no handler yet, so
		// repeated polling does not attach it again.
		if (tapToStart.activeSelf && UIEventListener.Get(tapToStart).onClick == null)
		{
			UIEventListener.Get(tapToStart).onClick = delegate
			{
				Main.AuthenticationManager.Login();
			};
		}
		if (signedInUserID != null)
		{
			// Both values are copied and cleared before MemberLogin, so the next poll cannot start
			// a second login with the same token.
			string userID = signedInUserID;
			string token = signedInToken;
			signedInUserID = null;
			signedInToken = null;
			Main.AuthenticationManager.MemberLogin(userID, token);
		}
		if (signInFailure != null)
		{
			string message = signInFailure;
			signInFailure = null;
			AlertDialog.ShowCautionPopup(Localization.Get("dialog_login_failed_title"), message);
		}
	}

	// After the terms and the privacy policy are accepted: the server's status and time, then DraneMex's sign-in.
	public void Login()
	{
		LoginSceneController loginScene = MonoInstance<LoginSceneController>.Instance;
		// Both the terms and the privacy policy must be accepted. Otherwise a caution popup is
		// shown and nothing is sent.
		if (!loginScene.isAcceptTerm || !loginScene.isAcceptPrivacy)
		{
			AlertDialog.ShowCautionPopup(Localization.Get("dialog_term_title"), Localization.Get("dialog_accept_term_and_privacy"));
			return;
		}
		// SignInDraneMex is passed as the continuation, so the SDK sign-in starts only when
		// CheckServerStatus invokes it.
		loginScene.CheckServerStatus(SignInDraneMex);
	}

	private void SignInDraneMex()
	{
		DraneMexSDK.InitLogin(PARTNER_CODE);
		DraneMexSDK.OnRequestLoginDraneMexWithPackageNameSuccessCallback onSuccess = delegate(string userID, string token)
		{
			signedInUserID = userID;
			signedInToken = token;
		};
		DraneMexSDK.OnRequestLoginDraneMexWithPackageNameFailureCallback onFailure = delegate(string message)
		{
			signInFailure = message;
		};
		// With a saved user, auto sign-in is tried. Otherwise the full sign-in runs with the
		// PlayID domain type.
		if (IsLoggedIn())
		{
			DraneMexSDK.RequestAutoLoginDranemexWithPackageName(PARTNER_CODE, onSuccess, onFailure);
		}
		else
		{
			DraneMexSDK.RequestLoginDranemexWithPackageName(PARTNER_CODE, (int)PPSConstants.DomainType.PlayID, LOGIN_ACTION, onSuccess, onFailure);
		}
	}

	private void MemberLogin(string userID, string token)
	{
		APILoadingDialog apiLoading = new APILoadingDialog();
		apiLoading.StartAPILoading();
		MonoSingleton<MemberAPI>.Instance.Login(new MemberLoginRequest(userID, token), delegate(int code, string message, MemberLoginData loginData, MemberLoginBanData banData)
		{
			apiLoading.StopAPILoading();
			// The ban check comes before the code check. A temporary ban shows its end date, and
			// any other ban status shows the permanent message. Nothing is saved in either case.
			if (banData != null)
			{
				string banMessage = banData.memberStatusType == MemberStatusType.TemporaryBan
					? string.Format(Localization.Get("dialog_ban_temporary_message"), DateTimeUtils.ConvertToStringFormat(banData.endDate))
					: Localization.Get("dialog_ban_permanent_message");
				AlertDialog.ShowCautionPopup(Localization.Get("dialog_ban_title"), banMessage);
				return;
			}
			if (!API_Code.CodeIsSuccess(code))
			{
				APIAlertDialog.ShowWithConfirmButtonAction(code, message);
				return;
			}
			SaveManager saveManager = Singleton<SaveManager>.Instance;
			saveManager.userID = userID;
			saveManager.token = token;
			Main.GameManager.authToken = loginData.authToken;
			Main.GameManager.playparkSdkToken = token;
			Main.GameManager.player = new Player();
			Main.GameManager.player.memberID = loginData.memberID;
			LoadGameData();
		});
	}

	// The game's data, then the member's; the energy, training and shop countdowns; then the asset bundles' loading scene.
	private void LoadGameData()
	{
		List<IAPI_DataCallback> dataCallbacks = new List<IAPI_DataCallback>
		{
			MonoSingleton<MemberLevelAPI>.Instance,
			MonoSingleton<GuardianAPI>.Instance,
			MonoSingleton<SkillAPI>.Instance,
			MonoSingleton<InventoryAPI>.Instance,
			MonoSingleton<MonsterAPI>.Instance,
			MonoSingleton<StageAPI>.Instance,
			MonoSingleton<StageDailyAPI>.Instance,
			MonoSingleton<InAppPurchaseAPI>.Instance,
			MonoSingleton<NewsAPI>.Instance,
			MonoSingleton<MemberAPI>.Instance,
			MonoSingleton<MemberQuestAPI>.Instance,
			MonoSingleton<InboxAPI>.Instance
		};
		APILoadingDialog apiLoading = new APILoadingDialog();
		apiLoading.StartAPILoading();
		// Chaining Then onto a resolved promise runs the loaders one after another in list order,
		// each starting after the previous one resolves.
		IPromise promise = Promise.Resolved();
		foreach (IAPI_DataCallback dataCallback in dataCallbacks)
		{
			IAPI_DataCallback each = dataCallback;
			promise = promise.Then(() => each.DataCallback());
		}
		promise.Done(delegate
		{
			apiLoading.StopAPILoading();
			Player player = Main.GameManager.player;
			player.CheckEnergy();
			player.trainings.CheckTrainingTimeOnStartGame();
			Singleton<LocationModelContainer>.Instance.SetItemLocationToInventoryModelContainer();
			Main.PG_TimeManager.AddShopTimeModel();
			DailyLoginDataPaser.GetDailyLoginData();
			Main.GameManager.ChangeScene(GameManager.Scene.Loading);
		}, delegate(Exception e)
		{
			apiLoading.StopAPILoading();
			DataMethodException dataException = e as DataMethodException;
			MemberMethodException memberException = e as MemberMethodException;
			// The code comes from whichever exception type carries one, otherwise 500. For
			// example, a MemberMethodException gives its Code cast to int.
			int code = dataException != null ? dataException.Code : memberException != null ? (int)memberException.Code : 500;
			// Retry runs LoadGameData again from the first loader, with a new loading overlay.
			APIAlertDialog.ShowWithYesNoButtonAction(code, e.Message, LoadGameData);
		});
	}

	public void Logout()
	{
		DraneMexSDK.RequestLogoutDraneMex(delegate(string message)
		{
			// Local state is cleared only when the SDK confirms the logout. On failure, the player
			// stays signed in.
			Singleton<SaveManager>.Instance.ClearUser();
			Main.GameManager.authToken = null;
			Main.GameManager.playparkSdkToken = null;
			Main.GameManager.player = null;
			Main.PG_TimeManager.ClearAllTimeModel();
			Main.GameManager.ChangeScene(GameManager.Scene.Login);
		}, delegate(string message)
		{
			AlertDialog.ShowCautionPopup(Localization.Get("dialog_logout_failed_title"), message);
		});
	}

	// Binds the guest account to a DraneMex account; the bound account's ID and token are kept from then on.
	public void BindingAccount()
	{
		DraneMexSDK.RequestBindAccount(delegate(string userID, string token)
		{
			// The bound account replaces the saved ID and token, but the game's authToken from
			// member.login is left unchanged.
			Singleton<SaveManager>.Instance.userID = userID;
			Singleton<SaveManager>.Instance.token = token;
			Main.GameManager.playparkSdkToken = token;
			AlertDialog.ShowSuccessPopup(Localization.Get("dialog_binding_title"), Localization.Get("dialog_binding_success"));
		}, delegate(string message)
		{
			AlertDialog.ShowCautionPopup(Localization.Get("dialog_binding_title"), message);
		});
	}
}
