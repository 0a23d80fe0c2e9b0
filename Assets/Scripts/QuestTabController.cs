/*
 * Switches the quest screen between the daily quest and achievement tabs. Init clears the selected
 * button and loads member quest data from the API. On success the player is updated and
 * OpenQuestPanel selects a tab through onClickButton. That call swaps button states and
 * RefreshQuestTab updates the notification badges and the panel mode.
 */
using UnityEngine;
using System;

public class QuestTabController : MonoBehaviour {

    public enum QuestTabType {
        DailyQuest,
        Achievement
    }

    /// <summary>
    /// Static, so the last chosen tab is kept across instances and reopenings.
    /// </summary>
    private static QuestTabType currentQuestTab = QuestTabType.DailyQuest;

    private GameObject oldButton;

    public GameObject dailyQuestButton;
    public GameObject achievementButton;

    public QuestController questDisplay;

    void Awake() {
        questDisplay = GetComponent<QuestController>();

        UIEventListener.Get (dailyQuestButton).onClick += onClickButton;
        UIEventListener.Get (achievementButton).onClick += onClickButton;
    }

    public void Init () {
        // Clearing this makes the next onClickButton apply even if the same tab was selected
        // before.
        oldButton = null;
        LoadMemberQuest ();
    }

	private void LoadMemberQuest() {				
		APILoadingDialog loading = new APILoadingDialog ();
		loading.StartAPILoading ();
		MonoSingleton<MemberAPI>.Instance.MemberQuest(delegate(int code, string message, MemberQuestBean quest) {
			loading.StopAPILoading ();
			if (API_Code.CodeIsSuccess(code)) {
				Main.GameManager.player.UpdatePlayer (quest);
				OpenQuestPanel ();
			} else {
				// Retry calls the whole load again, with a new loading dialog and request.
				AlertDialog.AnimateFinishedDelegate retryButtonAction = () => {
					LoadMemberQuest();
				};
				Action defaultAPIAction = () => {
					APIAlertDialog.ShowWithConfirmButtonAction (code, message, retryButtonAction);
				};
				// When the default handler returns false, a yes/no retry prompt is shown, and no
				// action is taken on no.
				if (!MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode (code, message, defaultAPIAction)) {
					APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, null);
				}
			}
		}); 
        
	}

    public void OpenQuestPanel() {
		// During the tutorial the achievement tab is forced, whatever tab was chosen last.
		if (Main.TutorialManager.IsValidTutorialState()) {
			onClickButton (achievementButton);
		} else if (currentQuestTab == QuestTabType.Achievement) {
            onClickButton (achievementButton);
		} else {
			onClickButton (dailyQuestButton);
		}
	}

    void onClickButton(GameObject current = null) {
        // A click on the button already selected is ignored, and a null button means the daily
        // quest tab.
        if (oldButton != current) {
			if (current.IsNull()) {
				current = dailyQuestButton;
			}
            if (oldButton.IsNotNull()) {
                oldButton.GetComponent<StanceButton>().Stance(false);
            }
            current.GetComponent<StanceButton>().Stance(true);
            oldButton = current;

            if (current == achievementButton){
		        RefreshQuestTab(QuestTabType.Achievement);
            }else{
                RefreshQuestTab(QuestTabType.DailyQuest);
            }
        }
    }

    public void RefreshQuestTab(QuestTabType type){
        currentQuestTab = type;
        //ทำสถานะ notification
        achievementButton.GetComponent<NotificationButton>().Init();
        dailyQuestButton.GetComponent<NotificationButton>().Init();
        MonoInstance<HomeSceneController>.Instance.achieveBtn.GetComponent<NotificationButton>().Init();

        //เซ็ท Quest Panel
        string mode = type == QuestTabType.Achievement ? "Achievement":"DailyQuest";
        questDisplay.Display (mode);
    }

    public void ReplacePanel(PlayerAchievement ach) {
        achievementButton.GetComponent<NotificationButton> ().Init ();
        //เซ็ท Achievement indicator ที่หน้า HomeView
        MonoInstance<HomeSceneController>.Instance.achieveBtn.GetComponent<NotificationButton>().Init();

        questDisplay.ReplaceThumb (ach);
    }

    public void ReplacePanel(PlayerDailyQuest dq) {
        dailyQuestButton.GetComponent<NotificationButton> ().Init ();
        //เซ็ท Achievement indicator ที่หน้า HomeView
        MonoInstance<HomeSceneController>.Instance.achieveBtn.GetComponent<NotificationButton>().Init();

        questDisplay.ReplaceThumb (dq);
    }
}
