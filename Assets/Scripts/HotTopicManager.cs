/*
 * Drives the hot topic screen, which hosts the quest, news, boss and special panels on top of the
 * home scene. ChangePanel hides the home layout and rebinds the status bar back and purchase
 * handlers and the Android escape action. It then hides the previously shown panel and opens the
 * requested one. Boss and special first fetch stage data through an API call, with a loading
 * dialog and retry alerts. _currentPanel tracks the open panel so the next change or back press
 * can hide it. onClickBackButton restores the home layout, while the stage chapter back path
 * returns from the boss panel to the special panel.
 */
using UnityEngine;
using System;

public class HotTopicManager : MonoInstance<HotTopicManager>
{
	public Topics topic;
	public GameObject hottopicPanel;
	public GameObject questPanel;
	public GameObject newsPanel;
	public GameObject bossPanel;
	public GameObject specialPanel; 
	public BossLevelManage bossManage;
	public SpecialLevelManage specialManage;
    public SpecialTabController specialTabCtrl;
	/// <summary>
	/// This row of topic buttons is shown only with the quest and news panels; boss and special
	/// keep it hidden.
	/// </summary>
	public GameObject topButtonContrainer;//hot topic button
	/// <summary>
	/// Holds the panel opened last, which the next ChangePanel or back press hides. Awake seeds it
	/// with questPanel so it is not null before the first change.
	/// </summary>
	private GameObject _currentPanel;

	/// <summary>
	/// Only the hot topic frame and the news panel start hidden. The quest, boss and special panels
	/// keep whatever active state the scene gives them.
	/// </summary>
	protected override void Awake ()
	{
		_currentPanel = questPanel;
		hottopicPanel.SetActive (false);
		newsPanel.SetActive (false);
	}

    public void ChangePanel (Topics panel)
    {
        Debug.Log("ChangePanel panel :: " + panel);
        // Sets the default purchase handlers for the whole screen: the open-purchase handler hides
        // the hot topic frame, and the purchase back handler shows it again. Boss and special
        // rebind these only after their API call succeeds, so these defaults apply while loading
        // and after a failure.
        MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((GameObject button) =>
        {
            hottopicPanel.SetActive(false);
        });
        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton((GameObject button) =>
        {
            hottopicPanel.SetActive(true);
        });
		
        MonoInstance<HomeSceneController>.Instance.SetButtonContrainer(false);
        MonoInstance<HomeSceneController>.Instance.SetCharacterBack();
        MonoInstance<StatusBar>.Instance.SetShowBackButton(true);
        // The Android escape key and the status bar back button both lead to onClickBackButton,
        // which returns to the home layout.
        MonoInstance<HomeSceneController>.Instance.keyEscape = () =>
        {
            HomeOnAndroidBackButton();
        };

        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToBackButton((GameObject unit) =>
        {
            HomeOnAndroidBackButton();
        });


        hottopicPanel.SetActive(true);
        // reset current panel
        if (_currentPanel.activeSelf)
        {
            _currentPanel.SetActive(false);
        }
        topButtonContrainer.SetActive(false);
        switch (panel)
        {
            case Topics.Quest://from QuestButton
                topButtonContrainer.SetActive(true);
                OpenQuestPanel();
                break;
            case Topics.News://from NewsButton
                topButtonContrainer.SetActive(true);
                OpenNewsPanel();
                break;
            // Boss and special open their panel from the API callback, so until then the frame
            // shows with no sub-panel.
            case Topics.Boss://from BossButton
                LoadStageBoss();
                break;
            case Topics.Special://from SpecialButton
                LoadStageSpecial();
                break;
        }
    }

    /// <summary>
    /// Runs after special stage data has been stored on the player. It shows the guardian deck,
    /// hides the footer and rebinds purchase handling for this panel, then records the panel as
    /// current.
    /// </summary>
    private void OpenStageSpecialPanel()
    {
        Debug.Log("OpenStageSpecialPanel");
        specialPanel.SetActive(true);
        MonoInstance<HomeSceneController>.Instance.guardianDeckPanel.gameObject.SetActive(true);
        MonoInstance<HomeSceneController>.Instance.navigationFooterObj.SetActive(false);
        SetSpecialPanelAndroidKeyEscape();
        specialTabCtrl.SetShowTab(true);
        _currentPanel = specialPanel;
        MonoInstance<StatusBar>.Instance.ActiveTitleBar(true);
        MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("wolrd_special"));
    }

    /// <summary>
    /// While the purchase panel is open, escape fires the purchase back button's click delegate, so
    /// the key and the button take one path. Closing the purchase panel restores the tab, the deck
    /// and the frame, and resets escape to the home back action.
    /// </summary>
    public void SetSpecialPanelAndroidKeyEscape()
    {
        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton((GameObject button) =>
        {
            hottopicPanel.SetActive(true);
            specialTabCtrl.SetShowTab(true);
            MonoInstance<HomeSceneController>.Instance.guardianDeckPanel.gameObject.SetActive(true);
            MonoInstance<HomeSceneController>.Instance.keyEscape = () =>
            {
                HomeOnAndroidBackButton();
            };

        });

        MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((GameObject button) =>
        {
            MonoInstance<HomeSceneController>.Instance.keyEscape = () =>
            {
                UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
            };
            specialTabCtrl.SetShowTab(false);
            MonoInstance<HomeSceneController>.Instance.guardianDeckPanel.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Opens the boss panel in a stage chapter context: SetBackButtonOnStageChapter makes back and
    /// escape return to the special panel rather than home. bossManage.SetBossStage runs after
    /// LoadStageBoss has stored the response on the player.
    /// </summary>
    public void OpenBossPanel()
    {
        bossPanel.SetActive(true);
        MonoInstance<HomeSceneController>.Instance.guardianDeckPanel.gameObject.SetActive(true);
        MonoInstance<HomeSceneController>.Instance.navigationFooterObj.SetActive(false);
        SetBackButtonOnStageChapter();
        bossManage.SetBossStage();
        _currentPanel = bossPanel;
        MonoInstance<StatusBar>.Instance.ActiveTitleBar(true);
        MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("wolrd_boss"));
    }


    #region API STUFF

    /// <summary>
    /// Shows a loading dialog, requests special stage data and acts only once the dialog has
    /// finished stopping. On success the data is stored on the player before the panel opens, so
    /// the panel reads fresh data. On failure, CheckAndHandleDefaultSyncAPICode may handle the code
    /// itself, using a confirm dialog with retry as its default. If it returns false, a yes/no
    /// dialog with retry is shown instead. Retry calls this method again with a new loading dialog.
    /// </summary>
    private void LoadStageSpecial()
    {
        APILoadingDialog apiLoading = new APILoadingDialog();
        apiLoading.StartAPILoading();
        MonoSingleton<StageSpecialAPI>.Instance.StageSpecialData((int code, string message, StageSpecialData stageSpecialData) =>
        {
            apiLoading.StopAPILoading(() =>
            {
                if (API_Code.CodeIsSuccess(code))
                {
                    Debug.Log("LoadStageSpecial CodeIsSuccess");
                    Main.GameManager.player.UpdatePlayer(stageSpecialData);
                    OpenStageSpecialPanel();
                }
                else
                {
                    AlertDialog.AnimateFinishedDelegate retryButtonAction = () =>
                    {
                        LoadStageSpecial();
                    };
                    System.Action defaultAction = () =>
                    {
                        APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                    };
                    bool isDefaultCode = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, defaultAction);
                    if (!isDefaultCode)
                    {
                        APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
                    }
                }
            });
        });
    }

    private void LoadStageBoss()
    {
        APILoadingDialog apiLoading = new APILoadingDialog();
        apiLoading.StartAPILoading();
        // Follows the same flow as LoadStageSpecial; the boss data also comes from the
        // StageSpecialAPI singleton.
        MonoSingleton<StageSpecialAPI>.Instance.StageBossData((int code, string message, StageBossData stageBossData) =>
        {
            apiLoading.StopAPILoading(() =>
            {
                if (API_Code.CodeIsSuccess(code))
                {
                    Main.GameManager.player.UpdatePlayer(stageBossData);
                    OpenBossPanel();
                }
                else
                {
                    AlertDialog.AnimateFinishedDelegate retryButtonAction = () =>
                    {
                        LoadStageBoss();
                    };
                    System.Action defaultAction = () =>
                    {
                        APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                    };
                    bool isDefaultCode = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, defaultAction);
                    if (!isDefaultCode)
                    {
                        APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
                    }
                }
            });
        });
    }


    /// <summary>
    /// Uses the same load and retry flow for daily stages. Success hands the player's refreshed
    /// daily stage list to specialManage.CreateDailyPanel instead of opening a panel.
    /// </summary>
    public void LoadStageDaily()
    {
        APILoadingDialog apiLoading = new APILoadingDialog();
        apiLoading.StartAPILoading();
        MonoSingleton<StageDailyAPI>.Instance.MemberData((int code, string message, MemberStageDailyData memberStageDailyData) =>
        {
            apiLoading.StopAPILoading(() =>
            {
                if (API_Code.CodeIsSuccess(code))
                {
                    Main.GameManager.player.UpdatePlayer(memberStageDailyData);
                    specialManage.CreateDailyPanel(Main.GameManager.player.stages.playerStageDailyList);
                }
                else
                {
                    AlertDialog.AnimateFinishedDelegate retryButtonAction = () =>
                    {
                        LoadStageDaily();
                    };
                    System.Action defaultAction = () =>
                    {
                        APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                    };
                    bool isDefaultCode = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, defaultAction);
                    if (!isDefaultCode)
                    {
                        // Unlike the other loaders, this yes/no dialog also gets a callback that
                        // returns the user to the home layout through onClickBackButton.
                        APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, () =>
                        {
                            MonoInstance<HotTopicManager>.Instance.onClickBackButton(null);
                        });
                    }
                }
            });
        });
    }

    #endregion

    /// <summary>
    /// Records the news panel as current before InboxManager.Init runs, then binds purchase
    /// handling. Unlike boss and special, it leaves the guardian deck and footer as they are.
    /// </summary>
    private void OpenNewsPanel()
    {
        newsPanel.SetActive(true);
        _currentPanel = newsPanel;
        MonoInstance<InboxManager>.Instance.Init();
        SetNewsAndQuestPanelAndroidKeyEscape();
        MonoInstance<StatusBar>.Instance.ActiveTitleBar(true);
        MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("world_inbox"));
    }

    private void OpenQuestPanel()
    {
        questPanel.SetActive(true);
        // QuestTabController.Init runs on every open, not only the first.
        questPanel.GetComponent<QuestTabController>().Init();
        SetNewsAndQuestPanelAndroidKeyEscape();
        _currentPanel = questPanel;
        MonoInstance<StatusBar>.Instance.ActiveTitleBar(true);
        MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("world_quest"));

    }

    /// <summary>
    /// The open-purchase handler hides only the current sub-panel and keeps the frame. The back
    /// handler reads _currentPanel at that moment to show it again, then resets escape to the home
    /// back action.
    /// </summary>
    public void SetNewsAndQuestPanelAndroidKeyEscape()
    {
        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton((GameObject button) =>
        {
            MonoInstance<HomeSceneController>.Instance.keyEscape = () =>
            {
                HomeOnAndroidBackButton();
            };
            hottopicPanel.SetActive(true);
            _currentPanel.SetActive(true);
        });
        MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((GameObject button) =>
        {
            MonoInstance<HomeSceneController>.Instance.keyEscape = () =>
            {
                UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
            };
            _currentPanel.SetActive(false);
        });
    }



    /// <summary>
    /// Lets a manager object register itself at runtime, replacing any reference set in the
    /// inspector.
    /// </summary>
    public void RegisterBossManage(BossLevelManage manage)
    {
        bossManage = manage;
    }

    public void RegisterSpecialManage(SpecialLevelManage manage)
    {
        specialManage = manage;
    }

    /// <summary>
    /// A parameterless wrapper, so the escape action and the button handlers share
    /// onClickBackButton.
    /// </summary>
    public void HomeOnAndroidBackButton()
    {
        Debug.Log("HomeOnAndroidBackButton");
        onClickBackButton(null);
    }

    /// <summary>
    /// Restores the home layout and status bar and hands escape handling back to the home scene.
    /// The GameObject argument is never read, so callers pass null.
    /// </summary>
    public void onClickBackButton(GameObject unit)
    {
        Debug.Log("onClickBackButton");
        MonoInstance<HomeSceneController>.Instance.SetCharacterFront();
        MonoInstance<HomeSceneController>.Instance.guardianDeckPanel.gameObject.SetActive(false);
        MonoInstance<HomeSceneController>.Instance.navigationFooterObj.SetActive(true);
        MonoInstance<HomeSceneController>.Instance.SetButtonContrainer(true);
        MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("scene_worldmap"));
        MonoInstance<StatusBar>.Instance.SetShowBackButton(false);
        MonoInstance<StatusBar>.Instance.ActiveTitleBar(false);
        MonoInstance<HomeSceneController>.Instance.SetHomeAndroidKeyEscape();

        hottopicPanel.SetActive(false);
        // reset current panel
        if (_currentPanel.activeSelf)
        {
            _currentPanel.SetActive(false);
        }

    }

    /// <summary>
    /// Used by the boss panel: back, escape, and the escape action reset by the purchase back
    /// handler all lead to onClickBackButtonOnStageChapter. While purchasing, escape fires the
    /// purchase back button, and the special tab and guardian deck are hidden.
    /// </summary>
    public void SetBackButtonOnStageChapter()
    {
        Debug.Log("SetBackButtonOnStageChapter");
        MonoInstance<HomeSceneController>.Instance.keyEscape = () =>
        {
            HomeOnAndroidBackButtonOnStageChapter();
        };
        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToBackButton((GameObject button) =>
        {
            HomeOnAndroidBackButtonOnStageChapter();
        });
        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton((GameObject button) =>
        {
            hottopicPanel.SetActive(true);
            MonoInstance<HomeSceneController>.Instance.guardianDeckPanel.gameObject.SetActive(true);

            MonoInstance<HomeSceneController>.Instance.keyEscape = () =>
            {
                HomeOnAndroidBackButtonOnStageChapter();
            };
        });
        MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((GameObject button) =>
        {
            MonoInstance<HomeSceneController>.Instance.keyEscape = () =>
            {
                UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
            };
            specialTabCtrl.SetShowTab(false);
            MonoInstance<HomeSceneController>.Instance.guardianDeckPanel.gameObject.SetActive(false);
        });
    }



    public void HomeOnAndroidBackButtonOnStageChapter()
    {
        Debug.Log("HomeOnAndroidBackButtonOnStageChapter");
        onClickBackButtonOnStageChapter(null);
    }

    /// <summary>
    /// Leaves the boss panel for the special one. ChangePanel(Special) reloads the special data and
    /// opens that panel only on success, while the tab is shown as soon as ChangePanel returns.
    /// </summary>
    public void onClickBackButtonOnStageChapter(GameObject unit)
    {
        Debug.Log("onClickBackButtonOnStageChapter");
        specialTabCtrl.SetShowScrollView(false);
        bossPanel.SetActive(false);
        ChangePanel(Topics.Special);
        specialTabCtrl.SetShowTab(true);
    }
}
