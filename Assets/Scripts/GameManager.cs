/*
 * Keeps the game's shared state across scenes: the player, the chosen friend, the stage being
 * readied, tokens and menu flags. It also switches scenes by enum name. Awake reads the scene
 * already open, so onScene is correct even when play starts in a later scene. ChangeScene sets
 * onScene before loading. GameParameters works out timing from the current player through
 * Main.GameManager.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	// The scenes of the game, loaded by these exact names.
	public enum Scene
	{
		Splash,
		Login,
		CreateNew,
		Home,
		World,
		Game,
		Guardians,
		Status,
		Inventory,
		Skill,
		Training,
		Shop,
		Friends,
		Loading,
		Social
	}

	public enum Shop
	{
		Gacha,
		Travel,
		Secret
	}

	// Parameters of the game that depend on the player's state.
	public class GameParameters
	{
		// Seconds until the energy is full again.
		public int ENERGY_RESTORE_TIME_SEC
		{
			get
			{
				Player player = Main.GameManager.player;
				// Missing energy is clamped at 0, so a player at or above max waits 0 seconds; for
				// example, max 30 and current 25 give 5 times the per-energy seconds.
				int missing = Mathf.Max(0, (int)player.baseLevelStatus.maxEnergy - (int)player.energy.value);
				return missing * PGConstants.ENERGY_INCREASE_TIME_SECONDS_PER_ENERGY;
			}
		}
	}

	public Scene onScene;

	public GameScene gameScence = new GameScene();

	public Player player;

	public PlayerStatusCalculation playerStatusCalculation = new PlayerStatusCalculation();

	public Friend friend;

	public StageGeneral stageForReady;

	public bool isOpenFromStatus;

	public bool isOpenReadyForPlayPanel;

	public bool isOpenStageFromGamePlay;

	public Shop onShop = Shop.Travel;

	public string authToken;

	public string playparkSdkToken;

	public bool isDebug = PGConstants.DEBUGGING_MODE;

	public bool isTutorialComplete;

	public GameParameters GlobalParameters = new GameParameters();

	private void Awake()
	{
		Scene scene;
		// A scene name that is not a Scene member leaves onScene unchanged.
		if (Enum.TryParse(SceneManager.GetActiveScene().name, out scene))
		{
			onScene = scene;
		}
	}

	public void ChangeScene(Scene scene)
	{
		// onScene is set before the load starts, so the new scene's code sees the new value.
		onScene = scene;
		SceneManager.LoadScene(scene.ToString());
	}

	public string GetBundleVersion()
	{
		return "v" + PGConstants.GetAppVersion();
	}

	// The language's own name for itself.
	public string GetLanguageName(LocalizeUtils.Language language)
	{
		// Each listed language returns its native name; any other falls back to its enum member
		// name.
		switch (language)
		{
		case LocalizeUtils.Language.Thai: return "ภาษาไทย";
		case LocalizeUtils.Language.Japanese: return "日本語";
		case LocalizeUtils.Language.Korean: return "한국어";
		case LocalizeUtils.Language.Vietnamese: return "Tiếng Việt";
		case LocalizeUtils.Language.Indonesian: return "Bahasa Indonesia";
		case LocalizeUtils.Language.Chinese: return "中文";
		default: return language.ToString();
		}
	}
}
