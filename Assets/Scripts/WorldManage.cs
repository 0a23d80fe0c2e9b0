/*
 * Controls the world-map scene. Awake sets up sound, sprites and the status bar. Start wires the
 * back, purchase and home buttons, reopens panels that GameManager flags ask for, and may start
 * the tutorial. Opening a region dims and freezes the map until ReOpenWorld restores it.
 * levelManage and readyToPlayManage, set in the Inspector or through the Register methods, must be
 * in place before any panel method runs. Tutorial steps come in through OnSequenceDone and are
 * keyed by step name.
 */
using UnityEngine;


public class WorldManage : SceneInstance<WorldManage>
{
	public LevelManage levelManage;

	public ReadyToPlayManage readyToPlayManage;

	public UIScrollView mapScroll;

	public UI2DSprite worldMap;

	public GameObject worldButton;

	public Rigidbody mapBg;

	private bool isDetectedInput = false;

	/// <summary>
	/// Holds the stage picked by tutorial step WorldMap_4 and passed on to the Friends scene in
	/// WorldMap_6; it is null until then.
	/// </summary>
	private StageGeneral stage;

	public bool OnSequenceDone(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
	{
		return OnSequenceDonePartial(key, currentSequence, currentSequenceType);
	}

	protected override void Awake ()
	{
		base.Awake ();
		Main.SoundManager.SoundUtilInit (Main.GameManager.onScene.ToString ());
		MonoInstance<SpriteSheetUtil>.Instance.Init (Main.GameManager.onScene.ToString ());
		MonoInstance<StatusBar>.Instance.Init ();
		MonoInstance<StatusBar>.Instance.SetShowBackButton (true);
		MonoInstance<StatusBar>.Instance.SetTitleLabel (Localization.Get ("scene_worldmap"));
		MonoInstance<StatusBar>.Instance.AddAndResetOnClickToBackButton (BackButton);
	}

	protected override void Start()
	{
		base.Start();

		// keyEscape holds the current Android back action; it is swapped while the purchase panel
		// is open.
		keyEscape = () => WorldOnAndroidBackButton();

		MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton (button => keyEscape = () => WorldOnAndroidBackButton());
		// Opening the purchase panel makes back close that panel by invoking its back button's
		// onClick, and closing the panel restores the world-map action.
		MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton (button => keyEscape = () => UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject));
		// Home clears the pending ready-panel flag before leaving, so a later visit to this scene
		// does not reopen that panel.
		MonoInstance<StatusBar>.Instance.AddOnClickToHomeButton (button => {
			Main.GameManager.isOpenReadyForPlayPanel = false;
			BackButton(null);
		}
		);

		// These are one-shot flags that other scenes set, for example GotoFriend below. Each is
		// cleared first. Then the level panel reopens, and for the ready flag the ready-to-play
		// panel for stageForReady opens as well.
		if (Main.GameManager.isOpenReadyForPlayPanel)
		{
			Main.GameManager.isOpenReadyForPlayPanel = false;
			if (Main.GameManager.stageForReady.IsNotNull())
			{
				OpenLevelPanel(Main.GameManager.stageForReady.regionName);
				OpenReadyToPlayPanel(Main.GameManager.stageForReady);
			}
		}

		if (Main.GameManager.isOpenStageFromGamePlay)
		{
			Main.GameManager.isOpenStageFromGamePlay = false;
			if (Main.GameManager.stageForReady.IsNotNull())
			{
				OpenLevelPanel(Main.GameManager.stageForReady.regionName);
			}
		}

		Main.SoundManager.PlayBGMFromEnum(SoundManager.BgmName.SimpleBGM);
		// These lookups run after the panel reopening above, so that code uses the mapScroll and
		// worldMap set in the Inspector.
		mapScroll = GameObject.Find("WorldScrollView").GetComponent<UIScrollView>();
		
		worldMap = GameObject.Find("WorldMap").GetComponent<UI2DSprite>();

		if (Main.TutorialManager.IsValidTutorialState())
		{
			Main.TutorialManager.StartSequence(OnSequenceDone);
		}
	}

	protected override void Update ()
	{
		base.Update();
	}

	public void WorldOnAndroidBackButton()
	{
		BackButton(null);
	}

	public override void ChangeScene(GameObject button)
	{
		base.ChangeScene(button);
	}

	public void LevelPanelRegister(LevelManage levelManage)
	{
		this.levelManage = levelManage;
	}

	public void ReadyToPlayManageRegister(ReadyToPlayManage readyToPlayManage)
	{
		this.readyToPlayManage = readyToPlayManage;
	}

	public void OpenReadyToPlayPanel(StageGeneral stage)
	{
		levelManage.CloseForReady();
		readyToPlayManage.OpenReadyToPlayWithStage(stage);
	}

	public void OpenLevelPanel(RegionName regionName)
	{
		RegionGeneral r = Main.StageManager.modelContainer.GetRegion(regionName);
		// Dims the map to 40% brightness, stops scrolling and hides the world button while a
		// region panel is open.
		worldMap.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
		mapScroll.enabled = false;
		worldButton.gameObject.SetActive(false);
		levelManage.OpenComicWithRegion(r);
	}

	public void ReOpenWorld()
	{
		// Undoes OpenLevelPanel and takes back the back key and the status bar from the panel.
		worldMap.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		mapScroll.enabled = true;
		worldButton.gameObject.SetActive(true);
		keyEscape = () => WorldOnAndroidBackButton();
		MonoInstance<StatusBar>.Instance.SetShowBackButton(true);
		MonoInstance<StatusBar>.Instance.AddAndResetOnClickToBackButton(BackButton);
		MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("scene_worldmap"));
	}

	private void BackButton(GameObject button)
	{
		// Until the tutorial is complete, back does nothing.
		if (Main.GameManager.player.isTutorialComplete)
		{
			ShowSceneFader(true, () =>
			{
				Main.GameManager.ChangeScene(GameManager.Scene.Home);
			});
		}
	}

	public bool OnSequenceDonePartial(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
	{
		// Each key is one tutorial step; only WorldMap_2 returns false, and every other key, known
		// or not, returns true.
		switch (key)
		{
			case "WorldMap_0":
				//Wait for click ForestStage button
				GameObject forestStageButton = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(mapScroll.gameObject, "ForestStage");
				Main.TutorialManager.SetPositionOfPointer(forestStageButton.transform.position, false, TutorialEventLists.PointerAction.Hold, true);
				break;
			case "WorldMap_1":
				//Forest stage clicked new Sencse
				Singleton<SaveManager>.Instance.SetCutSceneByRegion(RegionName.Forest, false);
				GotoRegionForest();
				break;
			case "WorldMap_2":
				return false;
			case "WorldMap_3":
				//Show Pointer to level 1
				GameObject firstLevelButton =  levelManage.GetLevelButtonByLevel(1).gameObject;
				// The pointer targets the centre of the level-1 button, worked out from its
				// top-left pivot.
				Main.TutorialManager.SetPositionOfPointer(MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(firstLevelButton, CameraUtil.Pivot.TopLeft), false, TutorialEventLists.PointerAction.Hold, true);
				break;
			case "WorldMap_4":
				//Init onREad to Play level 1
				GotoReadyToPlay();
				break;
			case "WorldMap_5":
				//Push Start
				GameObject startButton = readyToPlayManage.startButton;
				Main.TutorialManager.SetPositionOfPointer(startButton.transform.position, false, TutorialEventLists.PointerAction.Hold, true);
				break;
			case "WorldMap_6":
				GotoFriend();
				break;
		}

		return true;
	}

	private void GotoRegionForest()
	{
		OpenLevelPanel(RegionName.Forest);
	}

	private void GotoStageLevel()
	{
		RegionGeneral r = Main.StageManager.modelContainer.GetRegion(RegionName.Forest);
		levelManage.OpenLevelWithRegion(r);
	}

	private void GotoReadyToPlay()
	{
		levelManage.CloseForReady();
		RegionGeneral r = Main.StageManager.modelContainer.GetRegion(RegionName.Forest);
		// Always picks the first Forest stage and keeps it for GotoFriend, so WorldMap_4 must run
		// before WorldMap_6.
		stage = r.stageGeneralList[0];
		readyToPlayManage.OpenReadyToPlayWithStage(stage);
	}

	private void GotoFriend()
	{
		// Sets the flags that make Start reopen the ready-to-play panel for this stage the next
		// time the world map loads.
		Main.GameManager.isOpenReadyForPlayPanel = true;
		Main.GameManager.stageForReady = stage;
		Main.GameManager.gameScence.stageChoose = stage;
		Main.TutorialManager.ClearNpcAndPointer();
		ShowSceneFader(true, () => {
			Main.TutorialManager.ChangeScene(GameManager.Scene.Friends);
		});
	}

}
