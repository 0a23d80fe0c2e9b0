/*
 * Drives the login screen and the server check that precedes play. Awake shows the version and any
 * saved user ID, and hides the term and privacy checkboxes for a logged-in user. Start plays the
 * title animation and opens the language panel until a language has been chosen. CheckServerStatus
 * shows a loading dialog, fetches the server status, checks app version, maintenance and access,
 * and then syncs time before calling the stored success action. The apiLoading field is shared:
 * each request path creates it, and a later callback stops it.
 */
using System;
using RSG;
using UnityEngine;

public class LoginSceneController : SceneInstance<LoginSceneController>
{
	public delegate void OnSelectedLanguage(GameObject obj);

	private Action onCheckServerStatusSuccess;

	public OnSelectedLanguage selectLanguage;

	public GameObject tapToStart;

	public GameObject changeLanguageButton;

	public LanguagePanelController languagePanelCtrl;

	public GameObject termLabel;

	public GameObject termCheckBox;

	public GameObject privacyLabel;

	public GameObject privacyCheckBox;

	public GameObject policyContainer;

	public bool isAcceptTerm;

	public bool isAcceptPrivacy;

	[SerializeField]
	private LoginLWF lwfObj;

	private float time;

	private int touchCount;

	[SerializeField]
	private GameObject versionLabel;

	[SerializeField]
	private GameObject userIDLabel;

	[SerializeField]
	private GameObject uidTitle;

	private APILoadingDialog apiLoading;

	protected override void Awake()
	{
		base.Awake();
		versionLabel.GetComponent<UILabel>().text = Main.GameManager.GetBundleVersion();
		userIDLabel.GetComponent<UILabel>().text = (Singleton<SaveManager>.Instance.userID != string.Empty) ? Singleton<SaveManager>.Instance.userID : string.Empty;
		uidTitle.SetActive(Singleton<SaveManager>.Instance.userID != string.Empty);
		isAcceptTerm = AuthenticationManager.IsLoggedIn();
		isAcceptPrivacy = AuthenticationManager.IsLoggedIn();
		UnityEngine.Debug.Log("IS LOG IN " + AuthenticationManager.IsLoggedIn());
		// Both flags start true for a logged-in user, so the policy checkboxes are shown only to
		// users who are not logged in.
		policyContainer.SetActive(!isAcceptTerm && !isAcceptPrivacy);
	}

	protected override void Start()
	{
		base.Start();
		API_Config.LoadDefaultValue();
		Main.SoundManager.SoundUtilInit(Main.GameManager.onScene.ToString());
		Main.SoundManager.PlaySplashSceenBGM(SoundManager.BgmName.SimpleBGM);
		tapToStart.SetActive(false);
		UIEventListener uIEventListener = UIEventListener.Get(changeLanguageButton);
		uIEventListener.onClick = delegate
		{
			languagePanelCtrl.SetShowLanguagePanel(true, true);
		};
		SetEventToTermAndPolicyButton();
		SetLanguagePanel(false);
		StartLWFLogin();
		// The panel opens again on every start until SelectLanguageButton saves the "SET_LANGUAGE"
		// pref.
		if (!PlayerPrefsUtil.GetBool("SET_LANGUAGE", false))
		{
			SetLanguagePanel(true);
		}
		keyEscape = delegate
		{
			AndroidBackButton(null);
		};
	}

	protected override void Update()
	{
		base.Update();
		// Polls the authentication manager on every frame for a pending callback.
		AuthenticationManager.WaitCallbackFromDraneMex();
	}

	private void SetEventToTermAndPolicyButton()
	{
		SetEventToTermButton();
		SetEventToPrivacyButton();
	}

	private void SetEventToTermButton()
	{
		StanceButton termCheckBoxButton = termCheckBox.GetComponent<StanceButton>();
		UIEventListener uIEventListener = UIEventListener.Get(termLabel);
		// Tapping the label both ticks the box and opens the terms page. The Thai page is chosen
		// only when Localization.language is exactly "Thai".
		uIEventListener.onClick = delegate
		{
			termCheckBoxButton.StanceOnly(true);
			isAcceptTerm = true;
			string str = (Localization.language != "Thai") ? "http://game.example/en/Terms-and-Conditions-of-Use/" : "http://game.example/th/Terms-and-Conditions-of-Use";
			Application.OpenURL(str);
		};
		UIEventListener uIEventListener2 = UIEventListener.Get(termCheckBox);
		uIEventListener2.onClick = delegate
		{
			// The box toggles on each tap, and the flag follows the new stance.
			bool stance = termCheckBoxButton.stance;
			termCheckBox.GetComponent<StanceButton>().StanceOnly(!stance);
			isAcceptTerm = !stance;
		};
	}

	private void SetEventToPrivacyButton()
	{
		StanceButton privacyCheckBoxButton = privacyCheckBox.GetComponent<StanceButton>();
		UIEventListener uIEventListener = UIEventListener.Get(privacyLabel);
		uIEventListener.onClick = delegate
		{
			privacyCheckBoxButton.StanceOnly(true);
			isAcceptPrivacy = true;
			string str = (Localization.language != "Thai") ? "http://game.example/en/privacy-policy/" : "http://game.example/th/privacy-policy";
			Application.OpenURL(str);
		};
		UIEventListener uIEventListener2 = UIEventListener.Get(privacyCheckBox);
		uIEventListener2.onClick = delegate
		{
			bool stance = privacyCheckBoxButton.stance;
			privacyCheckBox.GetComponent<StanceButton>().StanceOnly(!stance);
			isAcceptPrivacy = !stance;
		};
	}

	public void SetLanguagePanel(bool isActive)
	{
		languagePanelCtrl.SetShowLanguagePanel(isActive, false);
	}

	public void StartLWFLogin()
	{
		lwfObj.Load();
	}

	public void CheckServerStatus(Action onCheckServerStatusSuccess)
	{
		// The action is stored so that both TimeSync and the GetTimeSync retry can call it later.
		this.onCheckServerStatusSuccess = onCheckServerStatusSuccess;
		GetServerStatusData().Done(OnGetServerStatusResolve, OnCheckServerStatusFailed);
	}

	private void OnGetServerStatusResolve()
	{
		ServerStatusData serverStatusData = Singleton<ServerStatusModelContainer>.Instance.serverStatusData;
		OsType osType = PGConstants.GetOsType();
		// num stays 0 on any other OS, so any positive server appVersion there leads to the update
		// popup.
		int num = 0;
		switch (osType)
		{
		case OsType.Android:
			num = PGConstants.ANDROID_APP_VERSION_INT;
			break;
		case OsType.IOS:
			num = PGConstants.IOS_APP_VERSION_INT;
			break;
		}
		// For example, server version 105 against local 104 shows the update popup. After the
		// loading dialog closes, it opens the store URL, and the time sync never runs.
		if (serverStatusData.appVersion > num)
		{
			AlertDialog.ShowCautionPopup(Localization.Get("api_server_status_new_app_version_title"), Localization.Get("api_server_status_new_app_version_message"), delegate
			{
				apiLoading.StopAPILoading(delegate
				{
					Application.OpenURL(serverStatusData.storeUrl);
				});
			});
		}
		else if (serverStatusData.serverStatus == ServerStatusType.Maintenance)
		{
			ShowServerUnderMaintainanceAlertDialog();
		}
		else
		{
			// Online always proceeds; StaffOnly proceeds only when GameManager.isDebug is set; any
			// other status gets the offline dialog.
			bool num2 = serverStatusData.serverStatus == ServerStatusType.Online;
			bool flag = serverStatusData.serverStatus == ServerStatusType.StaffOnly;
			bool flag2 = flag && Main.GameManager.isDebug;
			if (num2 || flag2)
			{
				// The loading dialog opened by GetServerStatusData is still open here, and
				// TimeSync closes it.
				TimeSync().Done(delegate
				{
					onCheckServerStatusSuccess();
				}, OnTimeSyncFailed);
			}
			else
			{
				ShowServerUnderMaintainanceAlertDialog();
			}
		}
	}

	private void ShowServerUnderMaintainanceAlertDialog()
	{
		int apiCode = 700;
		string empty = "Server Offline.";
		APIAlertDialog.ShowWithConfirmButtonAction(apiCode, empty, delegate
		{
			apiLoading.StopAPILoading(null);
		});
	}

	private void OnCheckServerStatusFailed(Exception e)
	{
		// The success action is dropped; GetServerStatusData has already closed the loading dialog
		// and shown the alert.
		onCheckServerStatusSuccess = null;
	}

	private void OnTimeSyncFailed(Exception e)
	{
		// The cast relies on the rejection being the DataMethodException that TimeSync creates.
		DataMethodException ex = (DataMethodException)e;
		int code = ex.Code;
		string message = ex.Message;
		AlertDialog.AnimateFinishedDelegate retryButtonAction = delegate
		{
			// A retry goes through GetTimeSync, which opens a new loading dialog for TimeSync to
			// close.
			GetTimeSync();
		};
		Action showApiAlert = delegate
		{
			APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
		};
		// The default handler gets a chance first. If it does not handle the code, a yes/no dialog
		// offers the retry.
		bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, showApiAlert);
		if (!handled)
		{
			APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, null);
		}
	}

	public IPromise GetServerStatusData()
	{
		string methodName = new ServerStatusMethodData().methodName;
		return new Promise(delegate(Action resolve, Action<Exception> reject)
		{
			// A new dialog is created for each request and stored in the field, so later callbacks
			// close this one.
			apiLoading = new APILoadingDialog();
			apiLoading.StartAPILoading(delegate
			{
				MonoSingleton<ServerStatusAPI>.Instance.Data(delegate(int resultCode, string resultMessage, ServerStatusData serverStatusData)
				{
					// On success the loading dialog stays open for the next step. On failure it is
					// closed, the alert is shown, and then the promise is rejected.
					if (API_Code.CodeIsSuccess(resultCode))
					{
						Singleton<ServerStatusModelContainer>.Instance.serverStatusData = serverStatusData;
						resolve();
					}
					else
					{
						apiLoading.StopAPILoading(delegate
						{
							Action action = delegate
							{
								APIAlertDialog.ShowWithConfirmButtonAction(resultCode, resultMessage, null);
							};
							bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(resultCode, resultMessage, action);
							if (!handled)
							{
								APIAlertDialog.ShowWithConfirmButtonAction(resultCode, resultMessage, null);
							}
							reject(new DataMethodException(methodName, resultCode, resultMessage));
						});
					}
				});
			});
		});
	}

	private void GetTimeSync()
	{
		apiLoading = new APILoadingDialog();
		apiLoading.StartAPILoading(delegate
		{
			TimeSync().Done(delegate
			{
				onCheckServerStatusSuccess();
			}, OnTimeSyncFailed);
		});
	}

	public IPromise TimeSync()
	{
		return new Promise(delegate(Action resolve, Action<Exception> reject)
		{
			MonoSingleton<TimeAPI>.Instance.Sync(delegate(int code, string message, TimeSyncResult timeSyncResult)
			{
				// The loading dialog is stopped before the result is handled, so it closes whether
				// the sync succeeds or fails.
				apiLoading.StopAPILoading(delegate
				{
					if (API_Code.CodeIsSuccess(code))
					{
						// Stores the server's time stamp with PG_TimeManager before resolving.
						PG_TimeManager.SetSefetyTime(timeSyncResult.timeStamp);
						resolve();
					}
					else
					{
						reject(new DataMethodException(new TimeMethodSync().methodName, code, message));
					}
				});
			});
		});
	}
}
