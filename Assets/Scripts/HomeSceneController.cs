/*
 * Drives the home screen. Awake flags which free gacha draws are ready and sets up sound and
 * sprite sheets for the Home scene. Start prepares the status bar, the labels, the player figure
 * and the guardian deck display, and leaves both characters pushed behind the UI with the mini
 * loader running. CheckSetCharacterFront brings them forward after 0.1 seconds and runs the
 * tutorial check. The inherited keyEscape delegate is rewired as the purchase panel opens and
 * closes, so the Android back key acts on the top layer. ChangeScene, OpenStatusPanel and
 * OpenTrainingPanel send the characters back before fading out.
 */
using UnityEngine;
using System.Collections;

public class HomeSceneController : SceneInstance <HomeSceneController>, ITutorialController {

	public SettingManage settingManage;
	public GuardianDeckPanelController guardianDeckPanel;

	public GameObject navigationFooterObj;
	public GameObject settingPanel;
	public GameObject buttonContrainer;
	public MiniLoading miniLoading;
	public PlayerHomeSceneDisplayCharater playerSimple;
	public GameObject skillBtn, inventoryBtn, petBtn, shopBtn, socialBtn, worldBtn, traningBtn, achieveBtn;
	public UILabel idLabel, nameLabel, bindedLabel;
	public UI2DSprite bindedIcon;
	
	// daily log
	public DailyLoginController dailyLogInController;

	// guardian
	public HomeSceneLwfController guardianLwfCtrl;


	// awake
	protected override void Awake() {
		base.Awake();
		CheckFreeGachaNotification();
		Main.GameManager.onScene = GameManager.Scene.Home;
		Main.SoundManager.SoundUtilInit (Main.GameManager.onScene.ToString ());
		MonoInstance<SpriteSheetUtil>.Instance.Init(Main.GameManager.onScene.ToString());
	}

	protected override void Start() {

		base.Start();
		MonoInstance<StatusBar>.Instance.Init();
		MonoInstance<StatusBar>.Instance.isActiveTitleBar = false;
		MonoInstance<StatusBar>.Instance.ActiveTitleBar(false);
		settingPanel.SetActive(false);
		navigationFooterObj.SetActive(true);
		miniLoading.StartLoad();
		// Characters start behind the UI. SetCharacterFront brings them forward later and also
		// stops the mini loader started just above.
		SetCharacterBack();
		SetGuardianNode();
		Main.SoundManager.PlayBGMFromEnum(SoundManager.BgmName.SimpleBGM);
		MonoInstance<StatusBar>.Instance.ShowEnergyCounter(null);
		idLabel.text = Main.GameManager.player.jalnorexUserID;
		nameLabel.text = "NAME: " + Main.GameManager.player.name;
		guardianDeckPanel.gameObject.SetActive(false);

		SetHomeAndroidKeyEscape();
	}

	public void SetHomeAndroidKeyEscape() {
		// Closing the purchase panel restores the home back-key action and brings the characters
		// forward again.
		MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton((GameObject button) => {
			keyEscape = () => {
				HomeOnAndroidBackButton();
			};
			SetCharacterFront();
		});
		MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((GameObject button) => {
			// The simulated click runs the purchase-back handler above first, which sets keyEscape
			// and calls SetCharacterFront. SetCharacterBack then runs after it.
			keyEscape = () => {
				GameObject purchaseBackObj = MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject;
				UIEventListener.Get(purchaseBackObj).onClick.Invoke(purchaseBackObj);
				SetCharacterBack();
			};
		});
		// Default back-key action, set last so it holds until one of the purchase buttons is
		// clicked.
		keyEscape = () => {
			HomeOnAndroidBackButton();
		};
	}

	protected override void Update() {

		base.Update();
	}


	#region Key Escape feature
	public void HomeOnAndroidBackButton() {
		// SetCharacterFront is passed as the callback of the inherited back-button handling.
		AndroidBackButton(() => {
			SetCharacterFront();
		});
	}
	#endregion

	#region Setup Home feature
	/// <summary>
	/// Brings the characters to the front or sends them to the back
	/// </summary>
	public void SetCharacterActive (bool isActive) {
		if (isActive) {
			SetCharacterFront();
		} else {
			SetCharacterBack();
		}
	}

	public void SetCharacterBack () {
		// Order -5 matches the order HideGuardian gives the guardian displays, so the player and
		// guardians sit together behind UI drawn at higher orders.
		playerSimple.StepBack();
		guardianLwfCtrl.HideGuardian();
	}

	public void SetCharacterFront () {
		miniLoading.StopLoad();
		playerSimple.StepFront();
		// Inside ShowGuardianCustomSort, Init first rebuilds the guardian displays if the deck
		// changed. It then gives orders 1, 2 and 4 to the displays in slot order.
		guardianLwfCtrl.ShowGuardianCustomSort(1, 2, 4);
	}

	/// <summary>
	/// daily login controller : call from animated picture button
	/// </summary>
	public void CallDailyLogIn () {
		dailyLogInController.Init();
	}

	// Tutorial

	public bool OnSequenceDone (string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType) {
		return true;
	}

	public void ShowTutorialPointerOnNavigationFooterBar () {

		// tutorial pointer
		Main.TutorialManager.ShowPointer(TutorialEventLists.Events.Click);
		// Off-screen sentinel used by the default case. The comparison below then skips
		// positioning the pointer for scenes that have no footer button.
		Vector3 hidePostion = new Vector3(-1000,-1000);
		Vector3 positionToShowPointerInNavigationFooterBar;
		switch (Main.TutorialManager.NextSequenceScene()) {
		case GameManager.Scene.Inventory:
		 	positionToShowPointerInNavigationFooterBar = inventoryBtn.transform.position;
			break;
		case GameManager.Scene.Guardians:
			positionToShowPointerInNavigationFooterBar = petBtn.transform.position;
			break;
		case GameManager.Scene.Shop:
			positionToShowPointerInNavigationFooterBar = shopBtn.transform.position;
			break;
		case GameManager.Scene.Skill:
			positionToShowPointerInNavigationFooterBar = skillBtn.transform.position;
			break;
		case GameManager.Scene.Training:
			positionToShowPointerInNavigationFooterBar = traningBtn.transform.position;
			break;
		case GameManager.Scene.World:
			positionToShowPointerInNavigationFooterBar = worldBtn.transform.position;
			break;
		default:
			positionToShowPointerInNavigationFooterBar = hidePostion;
			break;
		}

		// pointer position
		if (positionToShowPointerInNavigationFooterBar != hidePostion) {
			Main.TutorialManager.SetPositionOfPointer(positionToShowPointerInNavigationFooterBar, false, TutorialEventLists.PointerAction.Hold, showAnimation: true , useLayerSorting: true);				
		} 

		// Always subscribed, even when no position was set. OnClickPointer removes this handler
		// again after it runs.
		Main.TutorialManager.OnClickPointer += OnClickPointer;
	}


	void TutorialShow () {

		Debug.Log("TutorialShow Main.GameManager.player.isTutorialComplete :: " + Main.GameManager.player.isTutorialComplete);

		TutorialManager tutManager = Main.TutorialManager;
		// Runs only while tutorial data is loaded and the player has not finished the tutorial.
		if (tutManager.tutorials.IsNotNull() && !Main.GameManager.player.isTutorialComplete) {
			tutManager.ClearDelegate();
			Main.NewsManager.isInGameShow = true;

			Debug.Log("TutorialShow Main.TutorialManager.NextSequenceScene :: " + tutManager.NextSequenceScene());
			// if that is not the current tutorial seuqnce scene show the button point to that scene
			if (tutManager.NextSequenceScene() != Main.GameManager.onScene) {
				ShowTutorialPointerOnNavigationFooterBar();
			// if is current tutorial scene
			} else {
				string key = tutManager.GetCurrentTutorialSequenceKey();
				switch (key) {
				case "GuardianSubmit_Load":
					GotoAchievementPage();
					break;
				// Advances the sequence and re-evaluates. The recursion stops once the key is
				// neither handled case or the next step moves to another scene.
				case "Guardian_7":
					tutManager.NextSequence();
					TutorialShow();
					break;
				default:
					break;
				}

			}
		}

	}

	#endregion

	#region Daily login feature
	void CheckFreeGachaNotification () {
		PlayerNotificationShop playerFreeShop = new PlayerNotificationShop();
		// Free when the last draw time plus the configured seconds has passed; for example, a
		// timestamp of 12:00:00 plus 600 seconds makes the draw free from 12:10:00 on.
		playerFreeShop.freeGold = TimeManager.Now >= Main.GameManager.player.freeGacha.GetTimeStamp(GachaType.Gold).AddSeconds(PGConstants.FREE_GOLD_GACHA_TIME);
		playerFreeShop.freeMagic = TimeManager.Now >= Main.GameManager.player.freeGacha.GetTimeStamp(GachaType.Magic).AddSeconds(PGConstants.FREE_MAGIC_GACHA_TIME);
		Main.GameManager.player.playerNotification.playerFreeShop = playerFreeShop;
	}
	#endregion

	#region tutorial

	void GotoAchievementPage() {
		MonoInstance<HotTopicManager>.Instance.ChangePanel(Topics.Quest);
	}
	#endregion

	#region Callbackdelegate of Tutorial Scene

	void OnClickPointer () {
		// Loads the scene of the next tutorial step, then unhooks this handler so a later pointer
		// click does not fire it twice.
		Main.TutorialManager.ChangeScene(Main.TutorialManager.NextSequenceScene());
		Main.TutorialManager.OnClickPointer -= OnClickPointer;
		Main.TutorialManager.OnCurrentSequenceDone -= OnSequenceDone;

	}

	#endregion

	public IEnumerator CheckSetCharacterFront(bool isBypass = false) {
		// With isBypass true the coroutine ends at once, and the characters stay where they are.
		if (!isBypass) {
			Debug.Log("SET FRONT");
			yield return new WaitForSeconds(0.1f);
			SetCharacterFront();
			TutorialShow ();
		}
	}

	public void SetGuardianNode() {
		guardianLwfCtrl.Init();
	}

	public void SetButtonContrainer(bool isActive) {
		buttonContrainer.SetActive(isActive);
	}

	public void SettingRegister (SettingManage setting) {
		settingManage = setting;
	}

	/// <summary>
	/// Changes the scene.
	/// </summary>
	/// <param name="button">Button.</param>
	public override void ChangeScene(GameObject button) {
		// Characters are pushed back first so they do not draw over the fader started by the base
		// class.
		SetCharacterBack();
		base.ChangeScene(button);
	}

	public void OpenStatusPanel () {
		SetCharacterBack();
		ShowSceneFader(true, () => {Main.GameManager.ChangeScene(GameManager.Scene.Status);});
	}

	public void OpenTrainingPanel () {
		SetCharacterBack();
		ShowSceneFader(true, () => { Main.GameManager.ChangeScene(GameManager.Scene.Training); });
	}
		
	public void GoToSplashSceen () {
		ShowSceneFader(true, () => {Main.GameManager.ChangeScene (GameManager.Scene.Loading);});
	}

	public void ChangeToGamePlayScene () {
		ShowSceneFader(true, false, () => {
			Main.GameManager.ChangeScene (GameManager.Scene.Game);
		});
	}

}
