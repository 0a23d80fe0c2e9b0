/*
 * Controls the training scene. Awake sets up sound, sprites, the status bar and the help button
 * for the current scene. Start fills in player info, starts the tutorial if one is active, routes
 * the Android back key, and opens each of the seven TrainingObj panels. The panels call back in
 * here to rebuild the icons, switch the character animation and play the win effect.
 * OnSequenceDonePartial reacts to tutorial keys, returning false for those where it acts or saves
 * and true for the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrainingSceneController : SceneInstance<TrainingSceneController>, ITutorialController
{
	public delegate void CheckIstrainingDelegate(bool isTraining);

	public PlayerInformationController playerInformation;

	public EffectGet effectGet;

	public CheckIstrainingDelegate checkIstrainingDelegate;

	public TrainingObj hpObj;

	public TrainingObj hpRateObj;

	public TrainingObj mgObj;

	public TrainingObj atkObj;

	public TrainingObj coinObj;

	public TrainingObj criObj;

	public TrainingObj guardianRateObj;

	public UIGrid trainingIconGrid;

	public GameObject trainingIconPrefab;

	public bool OnSequenceDone(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
	{
		return OnSequenceDonePartial(key, currentSequence, currentSequenceType);
	}

	protected override void Awake()
	{
		base.Awake();
		Main.SoundManager.SoundUtilInit(Main.GameManager.onScene.ToString());
		MonoInstance<SpriteSheetUtil>.Instance.Init(Main.GameManager.onScene.ToString());
		MonoInstance<StatusBar>.Instance.Init();
		MonoInstance<HelpButton>.Instance.Init();
	}

	protected override void Start()
	{
		base.Start();
		playerInformation.Init();
		playerInformation.displayContainer.Init(delegate
		{
			SetPlayerInformationAnimation();
		});
		if (Main.TutorialManager.IsValidTutorialState())
		{
			Main.TutorialManager.StartSequence(OnSequenceDone);
		}
		// keyEscape follows the open overlay. By default it goes home. While the purchase panel or
		// help panel is open, it clicks that panel's back button or dim. Closing either overlay
		// restores the default.
		base.keyEscape = TrainningOnAndroidBackButton;
		MonoInstance<StatusBar>.Instance.AddOnClickToPurchaseBackButton(delegate
		{
			base.keyEscape = TrainningOnAndroidBackButton;
		});
		MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton(delegate
		{
			base.keyEscape = delegate
			{
				UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
			};
		});
		MonoInstance<HelpButton>.Instance.AddOnClickToOpenHelpPanel(delegate
		{
			base.keyEscape = delegate
			{
				UIEventListener.Get(MonoInstance<HelpButton>.Instance.dim).onClick(MonoInstance<HelpButton>.Instance.dim);
			};
		});
		MonoInstance<HelpButton>.Instance.AddOnClickToClosePanel(delegate
		{
			base.keyEscape = TrainningOnAndroidBackButton;
		});
		MonoInstance<StatusBar>.Instance.AddOnClickToBackButton(BackToHome);
		MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("world_training"));
		// hpRateObj is the panel that SetCompleteTraining uses for HealRate.
		hpObj.OpenTrainer();
		hpRateObj.OpenTrainer();
		mgObj.OpenTrainer();
		atkObj.OpenTrainer();
		coinObj.OpenTrainer();
		criObj.OpenTrainer();
		guardianRateObj.OpenTrainer();
		UpdateTrainingIcon();
	}

	/// <summary>
	/// Rebuilds the grid from nothing. It destroys all icons, adds one per training in the list
	/// with the sprite "icon_tn_" followed by data.type, then lays them out with Reposition.
	/// </summary>
	public void UpdateTrainingIcon()
	{
		MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(trainingIconGrid.gameObject);
		List<PlayerTrainingData> trainingList = Main.GameManager.player.trainings.GetTrainingList();
		trainingList.ForEach(delegate(PlayerTrainingData data)
		{
			GameObject gameObject = MonoSingleton<GameObjectUtil>.Instance.AddChild(trainingIconGrid.gameObject, trainingIconPrefab);
			UI2DSprite component = gameObject.GetComponent<UI2DSprite>();
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_tn_" + data.type);
		});
		trainingIconGrid.Reposition();
		trainingIconGrid.enabled = true;
	}

	/// <summary>
	/// A type with no case changes no panel, but the player info is still reinitialised.
	/// </summary>
	public void SetCompleteTraining(TrainingType type)
	{
		switch (type)
		{
		case TrainingType.LifeUp:
			hpObj.CompleteTrainning();
			break;
		case TrainingType.MgRate:
			mgObj.CompleteTrainning();
			break;
		case TrainingType.Attack:
			atkObj.CompleteTrainning();
			break;
		case TrainingType.CoinRate:
			coinObj.CompleteTrainning();
			break;
		case TrainingType.CriticalRate:
			criObj.CompleteTrainning();
			break;
		case TrainingType.HealRate:
			hpRateObj.CompleteTrainning();
			break;
		case TrainingType.GuardianRate:
			guardianRateObj.CompleteTrainning();
			break;
		}
		playerInformation.Init();
	}

	public void SetPlayerInformationAnimation()
	{
		bool isTraining = Main.GameManager.player.trainings.CheckIsTraining();
		// Uses the training idle animation while any training is running, and the shop idle
		// otherwise.
		string playerShopTrainigAnimKey = (!isTraining) ? "Idle_shop" : "Idle_training";
		playerInformation.displayContainer.character.SetCharacterAnimation(playerShopTrainigAnimKey);
	}

	public void VictoryAnimation()
	{
		effectGet.SetGetEffect();
		playerInformation.displayContainer.character.SetCharacterAnimation("Win");
		// The "end_of_win" event returns the character to the idle animation that
		// SetPlayerInformationAnimation picks.
		playerInformation.displayContainer.character.SetEventHandler("end_of_win", delegate(LWF.Movie movie, LWF.Button button)
		{
			SetPlayerInformationAnimation();
		}, null);
	}

	public void TrainningOnAndroidBackButton()
	{
		BackToHome(null);
	}

	private void BackToHome(GameObject button)
	{
		// The scene changes only outside the tutorial, and goes to Status or Home depending on
		// isOpenFromStatus.
		base.ShowSceneFader(true, delegate
		{
			if (!Main.TutorialManager.IsValidTutorialState())
			{
				GameManager gameManager = Main.GameManager;
				GameManager.Scene toScene = gameManager.isOpenFromStatus ? GameManager.Scene.Status : GameManager.Scene.Home;
				gameManager.ChangeScene(toScene);
			}
		});
	}

	public bool OnSequenceDonePartial(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
	{
		switch (key)
		{
		case "Training_0":
			Main.TutorialManager.SetPositionOfPointer(atkObj.trainingButton.transform.position);
			break;
		case "Training_1":
			// Acts as a press on the attack panel's train button; the null button argument is not
			// read there.
			atkObj.OnClickTrainButton(null);
			return false;
		case "TrainingSubmit_Save":
			return false;
		case "Training_7":
			Main.TutorialManager.SetPositionOfPointer(MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(MonoInstance<StatusBar>.Instance.backButton.gameObject, CameraUtil.Pivot.Left));
			break;
		case "Training_8":
			Main.TutorialManager.ClearNpcAndPointer();
			BackToHome(null);
			return false;
		}
		return true;
	}
}
