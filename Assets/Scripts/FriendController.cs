/*
 * Runs the friend-selection scene: Awake prepares the sprite sheets and status bar and routes the
 * inventory, skill and guardian buttons to the same scene-change handler, and Start calls
 * FriendData. FriendData either fetches friend stage data from FriendAPI or, during the tutorial,
 * generates it with GeneratePJ; both paths end in Init, which copies the buddy list into drawList.
 * Outside the tutorial Init draws the list at once; inside it, the "Friend_0" to "Friend_5"
 * tutorial keys drive drawing, pointer placement, choosing the first friend and submitting
 * tutorial completion with silent retries. keyEscape is switched between the back-to-world handler
 * and a purchase-panel close handler as that panel opens and closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendController : SceneInstance<FriendController>, ITutorialController
{

    public delegate void OnSelectButton(GameObject obj);
    /// <summary>
    /// Set to null on every Init.
    /// </summary>
    public OnSelectButton onDeselectButton;

    public GameObject panel;
    public StanceButton playButton;
    public GameObject inventoryButton;
    public GameObject skillButton;
    public GameObject guardianButton;

    public GameObject grid;
    public GameObject friendPrefab;

    private Texture2D faceTexture;
    private Texture2D helmTexture;
    private Texture2D hairTexture;
    private Texture2D headTexture;

    /// <summary>
    /// Running index used as the GameObject name of each spawned friend entry; Init resets it to 0,
    /// so names restart at "0".
    /// </summary>
    private int cfriend;

    /// <summary>
    /// Built in Init as a new List from FriendManager.buddyList, so adding or removing entries here
    /// leaves buddyList unchanged.
    /// </summary>
    public List<Friend> drawList;

    public GameObject backButton;

    public MiniLoading load;

    /// <summary>
    /// Consecutive failed tutorial-complete submissions; reset on success and when the user presses
    /// retry in the error dialog.
    /// </summary>
    private int retiesCounter;

    protected override void Awake()
    {
        base.Awake();
        MonoInstance<SpriteSheetUtil>.Instance.Init(Main.GameManager.onScene.ToString());

        MonoInstance<StatusBar>.Instance.Init();
        MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("scene_friend"));

        MonoInstance<LWFPlayerManageUtil>.Instance.Ping();

        // All three buttons share one handler, which sets the ready-panel flag and then changes
        // scene based on whichever button was clicked.
        UIEventListener.Get(inventoryButton).onClick = GoEditStatus;
        UIEventListener.Get(skillButton).onClick = GoEditStatus;
        UIEventListener.Get(guardianButton).onClick = GoEditStatus;
    }

    protected override void Start()
    {
        base.Start();

        FriendData();

        if (!Main.GameManager.player.isTutorialComplete)
        {
            Main.TutorialManager.StartSequence(OnSequenceDone);
        }
        MonoInstance<StatusBar>.Instance.AddOnClickToBackButton(OnClickBackButton);

        // Default Android back behaviour: go to the World scene, the same as the status bar back
        // button.
        keyEscape = FriendOnAndroidBackButton;

        // Closing the purchase panel restores the default Escape handler and shows the friend
        // panel again.
        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton((button) =>
        {
            keyEscape = FriendOnAndroidBackButton;
            panel.SetActive(true);
        });

        MonoInstance<StatusBar>.Instance.SetShowHomeButton(true);
        MonoInstance<StatusBar>.Instance.AddOnClickToHomeButton((button) =>
        {
            // The home path clears the flag that GoEditStatus sets, and ChangeToHomeScene does
            // nothing until the tutorial is complete.
            Main.GameManager.isOpenReadyForPlayPanel = false;
            ChangeToHomeScene();
        });

        MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((button) =>
        {
            // While the purchase panel is open, Escape invokes the purchase back button's onClick
            // delegate directly, as if it had been clicked.
            keyEscape = () =>
            {
                UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick
                    (MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
            };
            panel.SetActive(false);
        });
    }

    public void GoEditStatus(GameObject obj)
    {
        SetNavigationForBackToReady();
        ChangeScene(obj);
    }

    public bool OnSequenceDone(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
    {
        // Returns false only for "Friend_1" and "Friend_5"; every other key, including unknown
        // ones, gives true.
        return OnSequenceDonePartial(key, currentSequence, currentSequenceType);
    }

    public override void ChangeScene(GameObject button)
    {
        base.ChangeScene(button);
    }
    public void SetNavigationForBackToReady()
    {
        Main.GameManager.isOpenReadyForPlayPanel = true;
    }
    // Friend logic

    public void Init()
    {
        drawList = new List<Friend>(Main.FriendManager.buddyList);
        onDeselectButton = null;
        cfriend = 0;

        // During the tutorial drawing is held back until the "Friend_0" step calls DrawFriend.
        if (!Main.TutorialManager.IsValidTutorialState())
        {
            DrawFriend();
        }

    }

    public void DrawFriend()
    {
        StartCoroutine(Draw());
    }

    private IEnumerator Draw()
    {
        load.StartLoad();

        // The scroll view stays invisible (alpha 0) and the play button stance is reversed while
        // entries are built; both are restored after the loop.
        GameObject friendPanel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(panel, "ScrollView");
        friendPanel.GetComponent<UIPanel>().alpha = 0;
        playButton.ReverseStance(false);

        foreach (Friend myfriend in drawList)
        {
            GameObject friendImage = MonoSingleton<GameObjectUtil>.Instance.AddChild(grid, friendPrefab);
            friendImage.name = cfriend.ToString();
            cfriend++;

            friendImage.GetComponent<FriendChooseButton>().DrawFriend(myfriend);
            // Yields once per friend, so N friends take N frames to appear; the UIGrid is
            // re-enabled after each added entry.
            yield return new WaitForEndOfFrame();
            grid.GetComponent<UIGrid>().enabled = true;

        }

        // In the tutorial, finishing the draw advances to the next sequence step.
        if (Main.TutorialManager.IsValidTutorialState())
        {
            Main.TutorialManager.NextSequence();
        }

        playButton.ReverseStance(true);
        friendPanel.GetComponent<UIScrollView>().ResetPosition();

        load.StopLoad();
        friendPanel.GetComponent<UIPanel>().alpha = 1;
        // Reselects a friend already held in GameManager.friend so a previous choice stays marked
        // after redrawing.
        if (Main.GameManager.friend.IsNotNull())
        {
            LoadFriend();
        }
    }

    private void LoadFriend()
    {
        SetSelectedFriend(Main.GameManager.friend);
    }

    public void FriendOnAndroidBackButton()
    {
        OnClickBackButton(null);
    }

    /// <summary>
    /// Clears isUse on every drawList entry, then marks the given friend and stores it globally;
    /// the friend does not have to come from drawList.
    /// </summary>
    public void SetSelectedFriend(Friend friend)
    {
        foreach (var item in drawList)
        {
            item.isUse = false;
        }

        friend.isUse = true;
        Main.GameManager.friend = friend;
    }

    void OnClickBackButton(GameObject button)
    {
        ShowSceneFader(true, () => { Main.GameManager.ChangeScene(GameManager.Scene.World); });
    }

    public void FriendData()
    {
        // Outside the tutorial the list comes from the server; on success the data is stored and
        // Init draws it.
        if (!Main.TutorialManager.IsValidTutorialState())
        {
            load.StartLoad();
            MonoSingleton<FriendAPI>.Instance.FriendStageData(
                delegate (int code, string message, MemberFriendStageData memberFriendStageData)
                {
                    load.StopLoad();

                    if (API_Code.CodeIsSuccess(code))
                    {
                        Main.FriendManager.SetFriendStageData(memberFriendStageData);
                        Init();
                    }
                    else
                    {
                        // Retry calls FriendData again with a fresh request; cancel has no action.
                        // If CheckAndHandleDefaultSyncAPICode returns false, the same yes/no
                        // dialog is shown directly; otherwise handling is left to the helper,
                        // which receives the dialog as an action.
                        AlertDialog.AnimateFinishedDelegate retryButtonAction = () => { FriendData(); };
                        AlertDialog.AnimateFinishedDelegate cancelButtonAction = null;

                        Action action = () =>
                        {
                            APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, cancelButtonAction);
                        };
                        var isCheckAndHandle = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, action);

                        if (!isCheckAndHandle)
                        {
                            APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, cancelButtonAction);
                        }
                    }
                }
            );
        }
        else
        {
            // In the tutorial no request is made; locally generated data feeds Init instead.
            Main.FriendManager.GeneratePJ();
            Init();
        }
    }

    public void ChangeToGamePlayScene()
    {
        ShowSceneFader(true, false,
            () =>
            {
                Main.GameManager.ChangeScene(GameManager.Scene.Game);
            }
        );
    }

    public void ChangeToHomeScene()
    {
        if (Main.GameManager.player.isTutorialComplete)
        {
            ShowSceneFader(true, () => { Main.GameManager.ChangeScene(GameManager.Scene.Home); });
        }
    }

    /// <summary>
    /// Set at "Friend_2" and used at "Friend_3", so "Friend_3" relies on "Friend_2" having run
    /// first.
    /// </summary>
    private FriendChooseButton chooseFriend;
    public bool OnSequenceDonePartial(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
    {
        switch (key)
        {
            case "Friend_0":
                DrawFriend();
                break;
            case "Friend_1":
                return false;

            case "Friend_2":
                // Takes the first grid child, so at least one friend entry must have been drawn by
                // the time this step runs.
                Transform sprite = grid.GetComponent<UIGrid>().GetChildList()[0];
                Debug.Log("FRIENDTHUMB" + sprite.name);
                chooseFriend = sprite.GetComponent<FriendChooseButton>();
                Main.TutorialManager.SetPositionOfPointer(sprite.position, false, TutorialEventLists.PointerAction.Hold, true, true);
                break;
            case "Friend_3":
                Debug.Log("ChooseFrind" + chooseFriend.gameObject.name);

                chooseFriend.ChooseFriend();
                break;

            case "Friend_4":
                Main.TutorialManager.SetPositionOfPointer(playButton.transform.position, false, TutorialEventLists.PointerAction.Hold, true, true);
                break;
            case "Friend_5":
                SubmitTutorialComplete();
                return false;
        }
        return true;
    }

    private void SubmitTutorialComplete()
    {
        // On success the tutorial flag is stored, the completion event is sent and the start
        // button's OnClick runs. Each failure below the limit retries with no dialog: if
        // API_RETRIES_MAXIMUM_TIME were 3, failures at counter 0, 1 and 2 retry silently, and the
        // fourth failure sees 3 >= 3 and shows a confirm dialog whose retry resets the counter and
        // starts over.
        var apiLoading = new APILoadingDialog();
        apiLoading.StartAPILoading();

        MonoSingleton<MemberAPI>.Instance.TutorialComplete(
            delegate (int code, string message, MemberTutorialCompleteData memberTutorialCompleteData)
            {
                apiLoading.StopAPILoading();
                if (API_Code.CodeIsSuccess(code))
                {
                    retiesCounter = 0;
                    Main.GameManager.player.isTutorialComplete = memberTutorialCompleteData.isTutorialComplete;
                    AppsFlyerEventUtil.AFTutorialCompletion(true);
                    playButton.GetComponent<StartButton>().OnClick();
                }
                else if (retiesCounter >= PGConstants.API_RETRIES_MAXIMUM_TIME)
                {
                    AlertDialog.AnimateFinishedDelegate retryButtonAction = () =>
                    {
                        retiesCounter = 0;
                        SubmitTutorialComplete();
                    };

                    Action action = () =>
                    {
                        APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                    };
                    var isCheckAndHandle = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, action);

                    if (!isCheckAndHandle)
                    {
                        APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                    }
                }
                else
                {
                    retiesCounter++;
                    Debug.Log("RETRY COUNT " + retiesCounter);
                    SubmitTutorialComplete();
                }
            }
        );
    }

}
