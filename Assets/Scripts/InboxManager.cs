/*
 * Runs the inbox screen with its gift, mail and news tabs. Init shows cached inbox data from
 * InboxModelContainer when it is under a minute old, and otherwise requests it from InboxAPI.
 * Every successful response goes through RefreshInbox, which stores the data, updates counters and
 * redraws the open tab. Tab changes clear the grid, then hand filling it to the matching tab
 * manager once the mini loader finishes. Failed requests share one pattern: the default API helper
 * gets first chance with a confirm dialog, and otherwise a yes/no dialog offers retry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InboxManager : SceneInstance<InboxManager>
{
    public InboxGiftManager giftManager;
    public InboxMailManager mailManager;
    public InboxNewsManager newsManager;
    public NewsPopupController newsPopupController;
    public GameObject noInboxBoard;
    /// <summary>
    /// Holds the currently shown tab; RefreshTab sets it to None briefly so SwitchTab redraws the
    /// same tab.
    /// </summary>
    InboxTab inboxTab;

    public UI2DSprite giftButton;
    public UI2DSprite mailButton;
    public UI2DSprite newsButton;

    public UIScrollView scrollView;
    public UIScrollBar scrollBar;
    public UIGrid grid;
    
    public InboxMailBoxPanel mailBoxPanel;

    private APILoadingDialog apiLoad;

    public MiniLoading miniLoad;

    public void Init()
    {
        mailBoxPanel.gameObject.SetActive(false);
        noInboxBoard.SetActive(false);
        ShowLoading();
        if (Singleton<InboxModelContainer>.Instance.CheckIsTempDataNotExpire())
        {
            HideLoading();
            RefreshInbox();
            return;
        }
        MonoSingleton<InboxAPI>.Instance.GetInboxData((code, message, inboxData) =>
        {
            HideLoading();
            if (API_Code.CodeIsSuccess(code))
            {
                RefreshInbox(inboxData);
            }
            else
            {
                // Retry reruns Init, so it may use the cache instead of requesting again if fresh
                // data arrived meanwhile.
                AlertDialog.AnimateFinishedDelegate retryButtonAction = RetryCallback;
                System.Action action = () =>
                {
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                };
                // The helper receives the confirm-dialog action and returns whether it handled the
                // code; only when it returns false is the yes/no retry dialog shown.
                bool isdefaultSyncReturn = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, action);
                if (!isdefaultSyncReturn)
                {
                    APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
                }
            }
        });
    }

    public void SetEmptyInBox(bool isEmpty = true)
    {
        noInboxBoard.SetActive(isEmpty);
    }

    public void RetryCallback()
    {
        Init();
    }

    public void CancelCallback()
    {
        MonoInstance<HotTopicManager>.Instance.onClickBackButton(null);
    }
    
    public void RefreshInbox(InboxData newInbox = null)
    {
        // A null argument keeps the cached data and its timestamp; assigning TempInboxData
        // restarts the one-minute freshness window.
        if (Extensions.IsNotNull(newInbox))
        {
            Singleton<InboxModelContainer>.Instance.TempInboxData = newInbox;
        }
        // Counters read from the cache, so it must hold data before this runs; the mail counter
        // shows unread mails only.
        MonoInstance<HomeSceneLoadAPI>.Instance.UpdateInboxLabel();
        giftManager.giftCounter.UpdateCount(Singleton<InboxModelContainer>.Instance.GetGiftCount());
        mailManager.mailCounter.UpdateCount(Singleton<InboxModelContainer>.Instance.GetMailCount());

        RefreshTab();
    }

    public void RefreshTab()
    {
        // Clearing inboxTab first stops SwitchTab's same-tab guard from skipping the redraw of the
        // tab already open.
        InboxTab oldTab = inboxTab;
        inboxTab = InboxTab.None;
        SwitchTab(oldTab);
    }
    
    public void SwitchTab(InboxTab newTab)
    {
        if (inboxTab == newTab)
        {
            Debug.Log("SAME TAB");
            return;
        }

        // Old thumbs are destroyed before the coroutine starts, so tab managers add their children
        // to an empty grid.
        MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(grid.gameObject);
        StartCoroutine("RunSwitchTab", newTab);
    }

    IEnumerator RunSwitchTab(InboxTab newTab)
    {
        SetEmptyInBox(false);
        miniLoad.StartLoad();
        // The scroll panel is disabled while the grid is rebuilt and enabled again after
        // StopLoadWithCallBack is called.
        scrollView.GetComponent<UIPanel>().enabled = false;
        inboxTab = newTab;
        miniLoad.StopLoadWithCallBack(() =>
        {
            // The open tab uses the plain sprite name and the others add _disable; with Mail open
            // this gives button_gift_disable, button_inbox and button_news_disable.
            giftButton.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_gift" + (inboxTab == InboxTab.Gift ? string.Empty : "_disable"));
            mailButton.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_inbox" + (inboxTab == InboxTab.Mail ? string.Empty : "_disable"));
            newsButton.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_news" + (inboxTab == InboxTab.News ? string.Empty : "_disable"));
            // None matches no case, leaving the grid empty.
            switch (inboxTab)
            {
                case InboxTab.Gift:
                    giftManager.Init();
                    break;
                case InboxTab.Mail:
                    mailManager.Init();
                    break;
                case InboxTab.News:
                    newsManager.Init();
                    break;
            }

            // The open tab's button collider is turned off so it cannot be clicked again.
            giftButton.GetComponent<BoxCollider>().enabled = !(inboxTab == InboxTab.Gift);
            mailButton.GetComponent<BoxCollider>().enabled = !(inboxTab == InboxTab.Mail);
            newsButton.GetComponent<BoxCollider>().enabled = !(inboxTab == InboxTab.News);
        });
        scrollView.GetComponent<UIPanel>().enabled = true;
        yield return null;
    }

    /// <summary>
    /// Called by a tab manager after it has added its thumbs, with that tab's row height;
    /// InboxNewsManager passes 185.
    /// </summary>
    public void ResetScrollView(float cellHeight)
    {
        grid.cellHeight = cellHeight;
        grid.enabled = true;
        scrollBar.value = 0;
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Order on success: update player, guardian state and status bar, show any guardian level-up
    /// dialogs, then redraw from the inbox data in the response.
    /// </summary>
    public void GiftReceive(int giftID)
    {
        InboxRequire inboxRequire = new InboxRequire
        {
            memberInboxID = giftID
        };

        ShowLoading();
        MonoSingleton<InboxAPI>.Instance.GiftReceive(inboxRequire, (code, message, inboxGiftReceiveData) =>
        {
            HideLoading();
            if (API_Code.CodeIsSuccess(code))
            {
                Main.AnalyticManager.Send(AnalyticCategory.Inbox, AnalyticAction.Receive_Gift);
                Main.GameManager.player.UpdatePlayer(inboxGiftReceiveData);
                Main.GuardianManager.CheckGuardianLevelUpList(inboxGiftReceiveData.memberReward.playerGuardians);
                MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
                CheckGuardianLevelUp(() =>
                {
                    RefreshInbox(inboxGiftReceiveData.inboxData);
                });
            }
            else
            {
                // Retry here redraws from cached data and does not resend the gift request.
                AlertDialog.AnimateFinishedDelegate retryButtonAction = () => RefreshInbox();
                System.Action action = () =>
                {
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                };
                bool isdefaultSyncReturn = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, action);
                if (!isdefaultSyncReturn)
                {
                    APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
                }
            }
        });
    }

    /// <summary>
    /// Consumes Main.GuardianManager.guardianLevelUpList one entry at a time: each dialog's close
    /// callback calls this again, and action runs only once the list is empty. With two entries,
    /// two dialogs show in order before action.
    /// </summary>
    public void CheckGuardianLevelUp(System.Action action)
    {
        List<GuardianLevelupBean> list = Main.GuardianManager.guardianLevelUpList;
        if (list.Count > 0)
        {
            GuardianLevelupBean data = list[0];
            list.RemoveAt(0);
            new GuardianLevelUpDialog((int)data.guardian.refID, data.oldLevel, data.guardian.guardianLevel, delegate
            {
                CheckGuardianLevelUp(action);
            }).Show(true);
        }
        else if (Extensions.IsNotNull(action))
        {
            action();
        }
    }

    /// <summary>
    /// The mail panel opens at once; only unread mail triggers the read request, and success marks
    /// it read locally before the refresh so the unread counter drops by one.
    /// </summary>
    public void ReadMail(MailData mailData)
    {
        mailBoxPanel.Init(mailData);
        if (mailData.isRead == false)
        {
            InboxRequire inboxRequire = new InboxRequire
            {
                memberInboxID = mailData.mailID
            };

            MonoSingleton<InboxAPI>.Instance.ReadEmail(inboxRequire, (code, message) =>
            {
                if (API_Code.CodeIsSuccess(code))
                {
                    Main.AnalyticManager.Send(AnalyticCategory.Inbox, AnalyticAction.Read_Mail);
                    mailData.isRead = true;
                    RefreshInbox();
                }
                else
                {
                    // Unlike gift and delete failures, retry here reruns the full Init.
                    AlertDialog.AnimateFinishedDelegate retryButtonAction = RetryCallback;
                    System.Action action = () =>
                    {
                        APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                    };
                    bool isdefaultSyncReturn = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, action);
                    if (!isdefaultSyncReturn)
                    {
                        APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
                    }
                }
            });
        }
    }

    public void DeleteMail(MailData mailData)
    {
        ShowLoading();
        InboxRequire inboxRequire = new InboxRequire
        {
            memberInboxID = mailData.mailID
        };

        MonoSingleton<InboxAPI>.Instance.DeleteEmail(inboxRequire, (code, message, inboxData) =>
        {
            HideLoading();
            if (API_Code.CodeIsSuccess(code))
            {
                Main.AnalyticManager.Send(AnalyticCategory.Inbox, AnalyticAction.Delete_Mail);
                RefreshInbox(inboxData);
            }
            else
            {
                AlertDialog.AnimateFinishedDelegate retryButtonAction = () => RefreshInbox();
                System.Action action = () =>
                {
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                };
                bool isdefaultSyncReturn = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, action);
                if (!isdefaultSyncReturn)
                {
                    APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
                }
            }
        });
    }
    
    public void ShowNews(News newsData)
    {
        newsPopupController.ShowNews(newsData, false);
    }

    /// <summary>
    /// Each call creates a new dialog and HideLoading stops only the latest, so calls must be
    /// paired one to one.
    /// </summary>
    private void ShowLoading()
    {
        apiLoad = new APILoadingDialog();
        apiLoad.StartAPILoading();
    }

    private void HideLoading()
    {
        apiLoad.StopAPILoading();
    }
}
