/*
 * Runs a match-3 battle scene: the player drags one gem across a 12-by-6 grid whose lower five
 * rows are visible, and runs of three or more are handed to the player character's action list.
 * The same class also drives the enemy waves, guardians, friend, bonus pads, gamble and result
 * screen. A move goes OnTouchGem, then the drag in Update, then OnMouseUp, then Check3MatchGem,
 * which finds runs, merges overlapping ones, removes them, drops gems down, refills the hidden
 * rows and checks again until the board is stable. A stable board after a finished move calls
 * EndTurnProcess, which steps through sequenceQueueList one callback at a time until it is empty
 * and StartTurnProcess reopens input. Most state is shared through public flags that ReadyToTouch
 * and the other Ready methods read before allowing an action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GamePlayController : SceneInstance<GamePlayController>
{
	/// <summary>
	/// Callbacks run in order by DoSequenceQueue between turns; StartTurnProcess refills it, and
	/// each entry is removed just before it is invoked.
	/// </summary>
	public List<SequenceQueueCallBack> sequenceQueueList = new List<SequenceQueueCallBack>();

	/// <summary>
	/// Minimum run length; Check3MatchGem copies the earlier cells of a run into its stack when the
	/// running count reaches exactly this value.
	/// </summary>
	public const int NORMAL_GEM_MATCH_NUMBER = 3;
	public const float CONTAINER_MARGIN_RL = 95f;
	public const float TIME_SWAP_GEM = 0.1f;
	public const float DELAY_TIME = 0.2f;
	public const float WAIT_TIME_FOR_SEQUENCE = 0.5f;

	public const int MAX_TURN_TO_FRIEND = 6;

	/// <summary>
	/// Only rows below GEM_NUM_ROW_VISIBLE are shown and touchable; the higher rows hold hidden
	/// gems that drop into view after matches.
	/// </summary>
	public const int GEM_NUM_ROW = 12;
	public const int GEM_NUM_ROW_VISIBLE = 5;
	public const int GEM_NUM_COLUMN = 6;
	/// <summary>
	/// Tags separate touchable visible gems from hidden ones; ReadyToTouch rejects anything not
	/// tagged GEM_TAG.
	/// </summary>
	public const string GEM_TAG = "Gem";
	public const string BONUS_TAG = "Bonus";
	public const string GEM_INVISIBLE_TAG = "GemInvisible";

	/// <summary>
	/// Set by GetScreen from the container's rendered width; GetCell needs them, so GetGameResource
	/// has to run before any gem is placed.
	/// </summary>
	private float cellSize;
	private float containerWidth;

	/// <summary>
	/// Cascade depth of the current move: passed to the player's action list, raised once per
	/// removal step and reset to 1 when the board settles.
	/// </summary>
	public ObscuredInt combo = 1;
	public ObscuredInt starCount = 0;
	public ObscuredInt treasureCount = 0;
	public ObscuredInt bonusTreasureCoin = 0;
	/// <summary>
	/// Counts down once per finished move while no friend is out; UseFriend resets it to
	/// MAX_TURN_TO_FRIEND.
	/// </summary>
	public ObscuredInt trunToFriend;

	public float gemSizeScale;
	/// <summary>
	/// Seconds of drag left for the held gem; it starts at playerAttribute.dragTime, and Update
	/// releases the gem when it reaches zero.
	/// </summary>
	public float timeDraging;

	public GameObject gemPrefab;
	public GameObject bonusCellPrefab;
	public GameObject lineContrainer;
	public GameObject linePrefab;
	public GameObject gemPlay;
	public GameObject container;
	public GameObject bonusCellContrainer;
	public GameObject player;
	public GameObject guardianContrainer;

	public GameObject debugPanel;
	public GameObject debugButton;
	public GameObject debugContainer;

	public GemObject firstGemObject;
	public GemObject gemObjectPress;
	public GemObject gemObjectPressBackup;

	public bool isSoundCheck = false;
	public bool isDragging = false;
	/// <summary>
	/// Marks that the move should end the turn; OnTouchGem clears it and Update sets it when the
	/// drag time runs out.
	/// </summary>
	public bool isSwaped = false;
	public bool onGemble = false;
	public bool isGemUpdate = false;
	public bool isGemAnimation = false;
	public bool onFriend = false;

	public bool isPauseGame = false;
	public bool isEndGame = false;
	public bool isGameInit = false;
	public bool isBonus = false;
	public bool isPlayerDeath = false;
	public bool isMonsterDeath = false;
	public bool isPlayerRun = false;
	public bool isOnFriendAnimation = false;
	/// <summary>
	/// True while the player may act; StartTurnProcess sets it and EndTurnProcess clears it.
	/// </summary>
	public bool gameplaySequenceProcess;

	public PlayerCharacter playerCharacterObj;
	public FriendCharacter friendCharacterObj;

	public GamePlayManageUI manageUI;
	public EnemyManageOnGamePlay manageEnemy;
	public MonsterCharacter enemyCharacterObj;
	public ManageScence manageScence;
	public ManageResult manageResult;
	public GuardianManageOnGamePlay manageGuardian;
	public GuardianCharacter guardianNode;
	public GambleManager gembleManage;

	public bool isTutorial;
	public GamePlayTutorialPlugin tutorialPlugin;
	public AmbientController ambient;

	public PlayerAttribute playerAttribute;

	public GamePlayGemPathFinding pathFindingObj;
	/// <summary>
	/// Sequence of gem type indexes filled by SetGemPool; it is appended to, not created, here.
	/// </summary>
	public List<int> gemRandomPool;

	/// <summary>
	/// Raw runs found by one Check3MatchGem scan, each an ArrayList of GemObject; CheckCross
	/// consumes it.
	/// </summary>
	public ArrayList stackMatchGemArray = new ArrayList();
	/// <summary>
	/// Groups left after overlapping runs are merged; ReMoveGemMatch removes each group, and
	/// DoOnClearFlag3Match empties both lists afterwards.
	/// </summary>
	public ArrayList stackMatchAfterMergeGemArray = new ArrayList();
	/// <summary>
	/// Hint path from the path finder, without its first cell.
	/// </summary>
	public List<GemVector> gemGameplayVectorList = new List<GemVector>();
	/// <summary>
	/// Indexed [row, column]; row 0 is lowest on screen because GetCell places higher rows higher.
	/// </summary>
	public GemObject[,] arrayGem = new GemObject[GEM_NUM_ROW, GEM_NUM_COLUMN];
	public bool isGameLoading = true;
	public List<Reward> rewardForPlayer = new List<Reward>();
	public List<Bonus> bonusForPlayer = new List<Bonus>();
	/// <summary>
	/// Lets the tutorial be told once that a gem sequence finished; it is set on a finished move
	/// and cleared after GemSequenceDone.
	/// </summary>
	public bool isReadyForNextGemSequence = true;

	public GamePlayController()
	{
	}

	/// <summary>
	/// Builds the path finder and the gem type pool, then picks either a tutorial player made by
	/// the plugin or the saved player, so playerAttribute exists before Start reads it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		MonoInstance<SpriteSheetUtil>.Instance.Init (Main.GameManager.onScene.ToString ());
		pathFindingObj = new GamePlayGemPathFinding ();
		// Percentages for the five gem types, which SetGemPool rounds up to counts out of 30.
		this.SetGemPool (30, 15, 25, 10, 20);
		pathFindingObj.SetFirstPriority (GemType.AttackGem);

		if (Main.TutorialManager.IsValidTutorialState())
		{
			isTutorial = true;
			tutorialPlugin = this.gameObject.AddComponent<GamePlayTutorialPlugin>();
			Player p = this.tutorialPlugin.CreateFather ();
			playerAttribute = new PlayerAttribute (p);
		}
		else
		{
			isTutorial = false;
			this.playerAttribute = new PlayerAttribute (Main.GameManager.player);
		}
		Main.SoundManager.SoundUtilInit (Main.GameManager.onScene.ToString ());
		MonoInstance<CameraUtil>.Instance.Ping ();
		MonoInstance<StatusBar>.Instance.Init ();
	}
	protected override void Start()
	{
		// Escape starts out bound to the pause toggle; SetActiveStatusBar rebinds it while the
		// purchase panel is in use.
		this.keyEscape = new KeyEscape (delegate {
				SetGamePausePanel();
		});
		SetStatusBarForGamePlay ();
		base.Start();
		// The stage's reward list is taken as is from the scene data.
		rewardForPlayer = Main.GameManager.gameScence.rewards;

		manageGuardian = new GuardianManageOnGamePlay ();
		manageGuardian.Init (this.guardianContrainer);
		isGameLoading = true;
		manageUI = this.gameObject.GetComponent<GamePlayManageUI> ();
		manageResult = this.gameObject.GetComponent<ManageResult> ();
		manageScence = GameObject.Find ("GameStageContrainer").GetComponent<ManageScence> ();
		manageScence.SetScence();
		manageEnemy = new EnemyManageOnGamePlay (Main.GameManager.gameScence.stageChoose.wave , Main.GameManager.gameScence.stageChoose.enemyList);

		playerAttribute.coin = 0;
		bonusTreasureCoin = 0;

		// Must come before InitGemOnGameplay, because it loads the gem prefab and sets the cell
		// size that GetCell and SpawnGem rely on.
		GetGameResource ();
		manageUI.SetTimingScaleBar (0);
		manageUI.SetMaskPanel (true);
		manageUI.SetTipPanel(true);
		manageUI.SetDiamondPanel(false);
		combo = 1;
		playerReviveRound = 1;
		ambient.Init (Main.GameManager.gameScence.stageChoose.regionName);

		// Diamond mine stage: stepValue grows with each round. For example, a base stepValue of 10
		// with diamondRound 2 gives 12, and the round then becomes 3 for the next visit.
		if(Main.GameManager.gameScence.stageChoose.regionName == RegionName.DiamondMine)
		{
			var stageTemplate = (StageSpecialDiamondMine)Main.GameManager.gameScence.stageChoose;
			this.playerAttribute.diamondMax = stageTemplate.diamondExp;
			this.playerAttribute.stepValue = stageTemplate.stepValue + this.playerAttribute.diamondRound;
			this.playerAttribute.diamondRound = this.playerAttribute.diamondRound + 1;
			manageUI.SetDiamondPanel(true);
			this.playerAttribute.diamondPart = 0;
			this.playerAttribute.diamond = 0;
			manageUI.SetDiamond ((int)this.playerAttribute.diamond);
		}

		// Debug buttons are wired only in debug mode; the closing SetDebugContainer call flips the
		// container from its scene state.
		debugPanel.SetActive (Main.GameManager.isDebug);
		if(debugPanel.activeSelf)
		{
			GameObject btn_monsterAttack = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.debugPanel,"AttackTest");
			UIEventListener.Get(btn_monsterAttack).onClick = DebugMonsterAttack;
			GameObject btn_monsterSkill = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.debugPanel,"SkillTest");
			UIEventListener.Get(btn_monsterSkill).onClick = DebugMonsterSkill;
			GameObject btn_monsterDeath = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.debugPanel,"DeathTest");
			UIEventListener.Get(btn_monsterDeath).onClick = DebugMonsterDeath;
			GameObject btn_monsterSkip = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.debugPanel,"SkipTest");
			UIEventListener.Get(btn_monsterSkip).onClick = DebugMonsterSkip;
			GameObject btn_debugbtn = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.debugPanel,"DebugButton");
			UIEventListener.Get(btn_debugbtn).onClick = SetDebugContainer;
			GameObject btn_playerAttack = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.debugPanel,"ManaTest");
			UIEventListener.Get(btn_playerAttack).onClick = DebugPlayerMana;
			GameObject btn_guardianSpecial = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.debugPanel,"GuarManaTest");
			UIEventListener.Get(btn_guardianSpecial).onClick = DebugGuardianMana;
			SetDebugContainer (null);
		}

		Main.AnalyticManager.Send (AnalyticCategory.Region, Main.AnalyticManager.GetAnalyticStageChooseAction (), Main.AnalyticManager.GetAnalyticStageChooseString ());
		this.manageResult.Init ();
		// Fills the grid and runs the first match check, which clears starting runs without
		// rewarding them and then starts DoStartGame.
		InitGemOnGameplay ();
		this.manageUI.SetUiOnGameStart ();
	}

	public void SetStatusBarForGamePlay()
	{
		MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
		MonoInstance<StatusBar>.Instance.ActiveTitleBar (false);
		this.SetActiveStatusBar (false);
	}

	/// <summary>
	/// Passes isActive to SetHideStatusBar and rebinds escape. With the bar active, opening the
	/// purchase panel makes escape press the purchase back button, and pressing that back button
	/// restores the pause toggle.
	/// </summary>
	public void SetActiveStatusBar(bool isActive)
	{
		MonoInstance<StatusBar>.Instance.SetHideStatusBar (isActive);
		if(isActive)
		{
			MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton (delegate(GameObject button) {
				this.keyEscape = new KeyEscape (delegate {
					SetGamePausePanel();
				});
			});
			MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton (delegate(GameObject button) {
				this.keyEscape = new KeyEscape (delegate {
					UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
				});
			});
		}
		else
		{
			this.keyEscape = new KeyEscape (delegate {
				SetGamePausePanel();
			});
		}
	}

	/// <summary>
	/// Pausing toggles only outside the tutorial and while gameplaySequenceProcess is true; the
	/// panel then follows the new isPauseGame.
	/// </summary>
	public void SetGamePausePanel()
	{
		if(!MonoInstance<GamePlayController>.Instance.isTutorial && MonoInstance<GamePlayController>.Instance.gameplaySequenceProcess)
		{
			if (isPauseGame) {
				this.SetResumeGame();
			} else {
				this.SetPauseGame();
			}
			this.manageUI.SetPausePanel(isPauseGame);
		}
	}

	public void GamePlayOnAndroidBackButtonFromPurchasePanel()
	{
		BackToGameFromPurchasePanel (null);
	}

	public void BackToGameFromPurchasePanel(GameObject button)
	{
		this.SetActiveStatusBar (false);
	}

	/// <summary>
	/// Input runs only after loading, before the end of the game and while unpaused. Two or more
	/// touches drop the held gem at once.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if (isGameLoading == false && isEndGame == false && !isPauseGame)
		{
			if (Input.touchCount > 1) {
				this.OnMouseUp ();
				return;
			}
			// A press casts a ray up to 100 units. A hit on a gem that passes ReadyToTouch cancels
			// the pending hint timer and starts the drag.
			if (Input.GetMouseButtonDown (0)) {
				var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 100f)) {
					GameObject obj = hit.collider.gameObject;
					GemObject objGem = obj.GetComponent<GemObject> ();
					if (this.ReadyToTouch (objGem)) {
						this.StopCoroutine ("CountForPathFinding");
						this.OnTouchGem (objGem);
						isGemUpdate = true;
					}
				}
			}
			// While the button stays down, drag time is spent each frame and the timing bar shows
			// the fraction left. Once the time is gone or dragging has stopped, the move is forced
			// to end with isSwaped set.
			if (isGemUpdate == true) {
				if (Input.GetMouseButtonUp (0)) {
					if (isDragging == true) {
						this.OnMouseUp ();
					}
				} else if (Input.GetMouseButton (0)) {
					if (isDragging == true && timeDraging > 0) {
						timeDraging -= Time.deltaTime;
						manageUI.SetTimingScaleBar (timeDraging / playerAttribute.dragTime);

						this.OnMouseDrag ();
					} else {
						isSwaped = true;
						this.OnMouseUp ();
					}
				}
			}

		
		}
	}

	/// <summary>
	/// Steps run between the player's move and the next turn, in this order: bonus gamble, guardian
	/// support attack, player animations, death checks, then the enemy's turn and debuffs.
	/// CheckDeath appears twice for each side, so death is tested after the player's actions and
	/// again after the enemy's.
	/// </summary>
	public void SetSequnceQueueList()
	{
		sequenceQueueList.Clear ();
		sequenceQueueList.Add (StartBonusGamble);
		sequenceQueueList.Add (manageGuardian.GenerateGuardianSupportAttack);
		sequenceQueueList.Add (playerCharacterObj.StartAnimationOnList);
		sequenceQueueList.Add (enemyCharacterObj.CheckDeath);
		sequenceQueueList.Add (playerCharacterObj.playerSkill.DeBuffOnBiginPhase);
		sequenceQueueList.Add (playerCharacterObj.CheckDeath);
		sequenceQueueList.Add (enemyCharacterObj.CheckTurnAttack);
		sequenceQueueList.Add (enemyCharacterObj.DecressTurn);
		sequenceQueueList.Add (enemyCharacterObj.DeBuffOnBiginPhase);
		sequenceQueueList.Add (enemyCharacterObj.CheckDeath);
		sequenceQueueList.Add (playerCharacterObj.CheckDeath);
	}

	public void GamePlayGenerateSequenceQueue()
	{
		this.StartCoroutine (this.DoSequenceQueue());
	}

	public delegate void SequenceQueueCallBack();

	/// <summary>
	/// Invokes one queued step per call after waiting a frame, so a step that asks for the next one
	/// at once does not nest calls. The queue moves on only when a step calls
	/// GamePlayGenerateSequenceQueue again, as StartBonusGamble and SetResumeGame do. Once the
	/// queue is empty, half a second passes and StartTurnProcess opens the next turn.
	/// </summary>
	public IEnumerator DoSequenceQueue()
	{
		yield return null;
		if (sequenceQueueList.Count > 0) {
			SequenceQueueCallBack tmpSequence = sequenceQueueList.First ();
			sequenceQueueList.Remove (tmpSequence);
			tmpSequence.Invoke ();
		} else {
			yield return new WaitForSeconds (WAIT_TIME_FOR_SEQUENCE);
			this.StartTurnProcess ();
		}
	}

	/// <summary>
	/// Opens the player's turn: it enables the UI, allows touches, applies begin-phase buffs and
	/// refills the queue for the end of this turn. The listed tutorial steps advance here.
	/// </summary>
	public void StartTurnProcess()
	{
		if(isTutorial)
		{
			if(Main.TutorialManager.GetCurrentTutorialSequenceKey()
				== "GamePlay_12.5" || Main.TutorialManager.GetCurrentTutorialSequenceKey()
				== "GamePlay_31.5" || Main.TutorialManager.GetCurrentTutorialSequenceKey()
				== "GamePlay_28")
			{
				Main.TutorialManager.NextSequence();
			}
		}
		manageUI.SetAnimatingUI (false);
		gameplaySequenceProcess = true;
		playerCharacterObj.playerSkill.BuffOnBiginPhase ();
		this.SetSequnceQueueList ();
		if (!isTutorial) {
			// Hints are on unless the saved setting is not 1. The path finder gets the current
			// grid, and CountForPathFinding shows a path after five idle seconds. It is started by
			// name so that the StopCoroutine calls by name can cancel it.
			int hintActiveValue = PlayerPrefsUtil.GetInt ("hintActiveKey", 1);
			if (hintActiveValue == 1) {
				pathFindingObj.SetMap (arrayGem);
				StartCoroutine ("CountForPathFinding");
			}
		}
	}

	/// <summary>
	/// Closes input, applies end-phase passives and enemy buffs, then starts the queued steps; any
	/// hint line and pending hint timer are removed.
	/// </summary>
	public void EndTurnProcess()
	{
		manageUI.SetAnimatingUI (true);
		gameplaySequenceProcess = false;
		playerCharacterObj.playerSkill.PassiveOnEndPhase ();
		enemyCharacterObj.BuffOnBiginPhase ();
		this.GamePlayGenerateSequenceQueue ();
		this.DisableLine ();
		StopCoroutine ("CountForPathFinding");
	}

	/// <summary>
	/// Called once per finished move when a friend exists; the countdown holds while the friend is
	/// out.
	/// </summary>
	public void CheckFriend()
	{
		if (!onFriend) {
			trunToFriend--;
			manageUI.SetFriendLabel (trunToFriend);
		}
	}

	public void UseFriend()
	{
		this.trunToFriend = MAX_TURN_TO_FRIEND;
		this.manageUI.SetFriendLabel (trunToFriend);
		playerCharacterObj.StepOut ();
		friendCharacterObj.UsingFriend ();
	}

	public void RegisterPetNode(GameObject petNode)
	{
		GuardianCharacter guardianObj = petNode.GetComponent<GuardianCharacter> ();
		guardianNode = guardianObj;
	}

	public void SetPauseGame()
	{
		isPauseGame = true;
		manageUI.SetMaskPanel(true);
	}

	/// <summary>
	/// When the resume follows a gamble, guardian buffs chosen in it are applied through
	/// BuffFromGuardians. With no such buffs, the gamble flag is cleared and the queue moves on
	/// here.
	/// </summary>
	public void SetResumeGame()
	{
		isPauseGame = false;
		manageUI.SetMaskPanel(false);
		if (onGemble)
		{
			if (playerAttribute.guardiansBuffList.IsNotNull() && playerAttribute.guardiansBuffList.Count > 0)
			{
				playerCharacterObj.playerSkill.BuffFromGuardians ();
			} else {
				this.onGemble = false;
				this.GamePlayGenerateSequenceQueue();
			}
		}
	}

	/// <summary>
	/// Called by MonsterDeath and DoStartGame. When the wave count has reached MAX_ENEMY, the stage
	/// is won with one star. Otherwise the party runs toward the next enemy, the held gem is
	/// released, and a boss next brings a warning and boss music.
	/// </summary>
	public void PlayerRunNow()
	{
		if(manageEnemy.wave >= manageEnemy.MAX_ENEMY)
		{
			// This star is the base of the count that DoOpenResult may raise and then map to an
			// exp multiplier.
			starCount = starCount + 1;
			SetResult(true);
			this.PlayerStopRun(false);
			playerCharacterObj.SetWin ();
			this.StopCoroutine ("CountForPathFinding");
		}
		else
		{
			isPlayerRun = true;
			isBonus = false;
			manageUI.SetMaskPanel(true);
			manageUI.SetTipPanel (true);
			manageUI.SetEnemyTurn (0, false);
			manageUI.SetEnemyElement (ElementType.Normal);
			this.playerCharacterObj.ClearActionList ();
			this.playerCharacterObj.StopAnimationOnList ();
			manageUI.SetAnimatingUI (isPlayerRun);
			this.OnMouseUp ();
			playerCharacterObj.SetRun ();
			manageGuardian.GuardianRun ();
			if (manageEnemy.GetNextEnemy().type.Equals (EnemyType.Boss)) {
				this.StartCoroutine(manageUI.SetWarnningSheet(true, true));
				Main.SoundManager.StopBgmSound(SoundManager.BgmName.GamePlayBGM);
				Main.SoundManager.PlayBGMFromEnum(SoundManager.BgmName.BossMusic);
			}
		}
	}

	public void SetResult(bool isWin)
	{
		MonoInstance<ServerMessageController>.Instance.DisactivePanelContainer ();
		this.StartCoroutine (DoOpenResult (isWin));
	}

	public void CloseResult()
	{
		this.manageResult.CloseResult ();
	}

	/// <summary>
	/// Ends the run and idles the party. With isSpawnEnemy set, the board is unmasked, the next
	/// enemy is spawned and the listed tutorial steps advance.
	/// </summary>
	public void PlayerStopRun(bool isSpawnEnemy)
	{
		isPlayerRun = false;
		this.playerCharacterObj.ClearActionList ();
		this.playerCharacterObj.StopAnimationOnList ();
		manageUI.SetAnimatingUI (isPlayerRun);
		manageGuardian.GuardianIdle ();
		playerCharacterObj.SetIdle ();
		if(isSpawnEnemy)
		{
			if (manageEnemy.GetNextEnemy ().type.Equals (EnemyType.Boss)) {
				this.StartCoroutine (manageUI.SetWarnningSheet (false, true));
			}
				manageUI.SetMaskPanel(false);
				manageUI.SetTipPanel (false);
				this.SpawnNextEnemy ();
				if(isTutorial){
				if(Main.TutorialManager.GetCurrentTutorialSequenceKey() == "GamePlay_0"
			|| Main.TutorialManager.GetCurrentTutorialSequenceKey() == "GamePlay_9" 
			|| Main.TutorialManager.GetCurrentTutorialSequenceKey() == "GamePlay_14")
			{
				Main.TutorialManager.NextSequence();
			}
			}
		}
	}

	/// <summary>
	/// Sends the party on and clears this enemy's bonus pads a frame later.
	/// </summary>
	public void MonsterDeath()
	{
		this.PlayerRunNow();
		this.StartCoroutine(this.DestoryBonusPad());
	}

	private void SpawnNextEnemy()
	{
		manageEnemy.SpawnNextEnemy ();
	}

	/// <summary>
	/// Takes the new enemy, opens the player's turn, lays out its bonus pads and fills in the enemy
	/// bar, turn count and element.
	/// </summary>
	public void RegisterEnemie(MonsterCharacter enemy)
	{
		enemyCharacterObj = enemy;
		this.StartTurnProcess ();
		this.CreateBonusPad ();
		manageUI.SetEnemyBar (enemyCharacterObj.enemyObj.GetHp (), enemyCharacterObj.enemyObj.GetMaxHp ());
		manageUI.SetEnemyTurn (enemyCharacterObj.enemyObj.GetTurn (), false);
		manageUI.SetEnemyElement (enemyCharacterObj.enemyObj.element);
	}

	/// <summary>
	/// Places one pad per listed cell at the grid position of its row and column. isBonus ends up
	/// reflecting the last entry: true for a cell, false for a null one.
	/// </summary>
	public void CreateBonusPad()
	{
		if(enemyCharacterObj.enemyObj.bonusCellList.IsNotNull() && enemyCharacterObj.enemyObj.bonusCellList.Count > 0)
		{
			foreach (BonusCell cell in enemyCharacterObj.enemyObj.bonusCellList) {
				if(cell.IsNotNull())
				{
					GameObject cellObj = MonoSingleton<GameObjectUtil>.Instance.AddChild (this.bonusCellContrainer, this.bonusCellPrefab);
					BonusCellObject cellObjP = cellObj.GetComponent<BonusCellObject> ();
					Vector3 celPosition = GetCell (cell.row, cell.column);
					cellObjP.Init (cell, celPosition);
					isBonus = true;
				}
				else{
					isBonus = false;
				}
			}
		}
	}

	/// <summary>
	/// Waits a frame, then destroys every pad. Destroy is deferred to the end of the frame, so
	/// childCount and the indexes stay stable during the loop.
	/// </summary>
	public IEnumerator DestoryBonusPad()
	{
		yield return null;
		for (var i = 0; i < bonusCellContrainer.transform.childCount; i = i + 1) {
			var celPad = bonusCellContrainer.transform.GetChild (i).gameObject;
			GameObject.Destroy (celPad);
		}
		isBonus = false;
	}

	private void GetGameResource()
	{
		bonusCellContrainer = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (container, "BonusCellContrainer");
		gemPrefab = (GameObject) Resources.Load("Prefabs/GemPrefab", typeof(GameObject));
		linePrefab = (GameObject) Resources.Load("Prefabs/LineGemPath", typeof(GameObject));
		bonusCellPrefab = (GameObject) Resources.Load("Prefabs/BonusPadCell", typeof(GameObject));
		player = GameObject.Find("PlayerCharacter");
		playerCharacterObj = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(player,"JalsatoPlayer").GetComponent<PlayerCharacter>();

		GetScreen ();
	}

	private void GetScreen()
	{
		containerWidth = container.GetComponent<Renderer> ().bounds.size.x;
		cellSize = containerWidth / 6;			//6 is maxcolumn can change ref  row column
		gemSizeScale = gemPrefab.transform.localScale.x;
	}

	/// <summary>
	/// Centers the columns on the container and stacks the rows upward from zero. With a width of
	/// 6, cellSize is 1: column 0 gives x = 0.5 - 3 = -2.5, column 5 gives 2.5, and row 4 gives y =
	/// 4.5.
	/// </summary>
	private Vector3 GetCell(int row, int column)
	{
		float gemX = column * cellSize + (cellSize / 2) - containerWidth / 2;
		float gemY = (row) * cellSize + (cellSize / 2);
		return new Vector3 (gemX, gemY, 0f);
	}

	/// <summary>
	/// Called when a cascade step covers every bonus cell. It sets onGemble so that the first
	/// queued step, StartBonusGamble, opens the gamble, and it removes the pads.
	/// </summary>
	public void SetBonusTime()
	{
		treasureCount = treasureCount + 1;
		onGemble = true;
		DestroyPattern ();
	}

	public void DestroyPattern()
	{
		isBonus = false;
		this.StartCoroutine (DestoryBonusPad());
	}
		
	/// <summary>
	/// With a gamble pending, opens the gamble panel and pauses; the queue then waits until
	/// GetBonusFromGembleManage resumes. Otherwise the queue moves straight on.
	/// </summary>
	public void StartBonusGamble()
	{
		if (onGemble) {
			this.gembleManage.gameObject.SetActive (true);
			this.gembleManage.Init (enemyCharacterObj.enemyObj.bonusTreasureList, GetBonusFromGembleManage);
			this.SetPauseGame ();
		} else {
			this.GamePlayGenerateSequenceQueue ();
		}
	}

	/// <summary>
	/// Applies each picked reward. Buffs become guardian buffs, which SetResumeGame then applies;
	/// coins and diamonds are added at once; item rewards are kept in bonusForPlayer.
	/// </summary>
	public void GetBonusFromGembleManage(List<Bonus> bonusChoosed)
	{
		gembleManage.gameObject.SetActive (false);
		bonusChoosed.ForEach ((Bonus bonusPicked) => {
			switch(bonusPicked.type)
			{
				case BonusTreasureType.Buff:
					BonusBuff bonusBuff = (BonusBuff)bonusPicked;
					Skill buffObj = new Skill (bonusBuff.buffType.ToString (), bonusBuff.pathIcon, (int)bonusBuff.skillType, 1, bonusBuff.value, bonusBuff.turn, bonusBuff.frequency);
					playerAttribute.AddGuardiansBuff (buffObj);
				break;

				case BonusTreasureType.Coin:
					BonusCoin bonusCoin = (BonusCoin)bonusPicked;
					bonusTreasureCoin = bonusTreasureCoin + bonusCoin.value;
					manageUI.SetPlayerCoin();
				break;

				case BonusTreasureType.Diamond:
					BonusDiamond bonusDiamond = (BonusDiamond)bonusPicked;
					playerAttribute.diamond = playerAttribute.diamond + bonusDiamond.value;
					manageUI.SetDiamond((int)this.playerAttribute.diamond);
				break;

				case BonusTreasureType.Garbage:
				case BonusTreasureType.Equipment:
				case BonusTreasureType.SoulStone:
					this.bonusForPlayer.Add (bonusPicked);
				break;
			}
		});
		this.SetResumeGame();
	}

	/// <summary>
	/// Removes each merged group and reports it to the player as one action of the group's type,
	/// counting only non-stone gems. All gems in a group share a type, so the last one's type
	/// stands for it. Nothing is reported while loading, so starting matches give nothing. combo
	/// rises once per step, so a second cascade step reports combo 2.
	/// </summary>
	public void ReMoveGemMatch()
	{
		GemType tmpGemName = GemType.AttackGem;
		List<GemObject> removeGemList = new List<GemObject> ();
		foreach (ArrayList item in stackMatchAfterMergeGemArray) {
			int gemCount = 0;
			foreach (GemObject gem in item) {
				tmpGemName = gem.gemType;
				if(gem.state != GemObject.GemState.Stone)
				{
					gemCount = gemCount + 1;
				}
				removeGemList.Add (gem);
				if (gem.IsNotNull ()) {
					gem.DestroySelf ();
				}
			}

			if (!isGameLoading) {
				playerCharacterObj.SetActionList (tmpGemName, gemCount, combo);
			}
		}
		combo++;
		// Waits DELAY_TIME before the gems above fall into the holes.
		StartCoroutine (WaitForMoveGemDown (removeGemList));
	}

	/// <summary>
	/// Touch is refused on hidden rows and non-gem objects, and whenever an animation, skill, run,
	/// drag or guardian attack is under way.
	/// </summary>
	public bool ReadyToTouch(GemObject gemObj)
	{
		if (isOnFriendAnimation || gemObj.IsNull() || gemObj.tag != GEM_TAG || isPlayerDeath || !gameplaySequenceProcess || isDragging || isPlayerRun || isMonsterDeath || isGemAnimation || playerCharacterObj.onSKill || manageGuardian.IsAttacking() || gemObj.row >= GEM_NUM_ROW_VISIBLE )
		{
			return false;
		}
		return true;
	}

	public bool ReadyToSkill()
	{
		if (isOnFriendAnimation || isPauseGame || !gameplaySequenceProcess || isEndGame || isDragging || isPlayerRun || isMonsterDeath || isGemAnimation || playerCharacterObj.onSKill || manageGuardian.IsAttacking() || enemyCharacterObj.isDeath)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Same gate as ReadyToSkill, except that isMonsterDeath is not checked.
	/// </summary>
	public bool ReadyToFriend()
	{
		if (isOnFriendAnimation || isPauseGame || !gameplaySequenceProcess || isEndGame || isDragging || isPlayerRun || isGemAnimation || playerCharacterObj.onSKill || manageGuardian.IsAttacking() || enemyCharacterObj.isDeath)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Unlike ReadyToSkill, this does not look at the enemy's death.
	/// </summary>
	public bool ReadyToGuardiansSkill()
	{
		if (isPauseGame || !gameplaySequenceProcess || isEndGame || isPlayerRun || isGemAnimation || playerCharacterObj.onSKill || isMonsterDeath || isDragging || manageGuardian.IsAttacking() || isOnFriendAnimation)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Runs when gems have finished dropping: the hidden rows are refilled, then the board is
	/// checked again, which continues the cascade until no run is left.
	/// </summary>
	public void OnAnimateMoveCompletedCallBack()
	{
		this.RefillGem ();
		this.Check3MatchGem ();
	}

	/// <summary>
	/// Runs when a released gem has tweened back to its cell.
	/// </summary>
	public void OnGemIsFinishCallBack()
	{
		this.Check3MatchGem ();
	}

	public void QuitFromTutorial()
	{
		ShowSceneFader (true, delegate {
			Main.TutorialManager.ChangeScene(GameManager.Scene.CreateNew);
		});
	}

	public void QuitToHome()
	{
		ShowSceneFader (true, delegate {
			Main.TutorialManager.ChangeScene(GameManager.Scene.Home);
		});
	}

	public void QuitToWorldMap()
	{
		Main.GameManager.isOpenStageFromGamePlay = true;
		ShowSceneFader (true, delegate {
			Main.TutorialManager.ChangeScene (GameManager.Scene.World);
		});
	}

	public void DoPlayerStartAnimationOnList()
	{
		playerCharacterObj.StopAnimationOnList ();
		DoOnClearFlag3Match ();
	}

	public void DoOnClearFlag3Match()
	{
		this.stackMatchAfterMergeGemArray.Clear ();
		this.stackMatchGemArray.Clear ();
	}

	public void RestartGamePlayScene()
	{
		Main.GameManager.ChangeScene (GameManager.Scene.Friends);
	}

	#region IEnumerator coroutine
	/// <summary>
	/// After a second the party idles and the music starts. In the boss nest the enemy is spawned
	/// straight after the warning; elsewhere the party first runs to the first enemy through
	/// PlayerRunNow.
	/// </summary>
	private IEnumerator DoStartGame()
	{
		yield return new WaitForSeconds(1f);
		PlayerStopRun(false);
		Main.SoundManager.PlayBGMFromEnum (SoundManager.BgmName.GamePlayBGM);
		if(Main.GameManager.gameScence.stageChoose.regionName == RegionName.BossNest)
		{
			this.StartCoroutine (DoSetBossNest());
		}
		else
		{
			if(isTutorial && isReadyForNextGemSequence)
			{
				tutorialPlugin.GemSequenceDone();
				isReadyForNextGemSequence = false;
			}
			PlayerRunNow();
		}
		MonoInstance<ServerMessageController>.Instance.Init ();
	}

		/// <summary>
		/// Reset to 1 in Start.
		/// </summary>
		public ObscuredInt playerReviveRound = 1;

	/// <summary>
	/// Win results depend on the region; only the general case grants extra stars and scales exp by
	/// them. Example: one star from the win, plus one for HP and one for exactly two gambles, gives
	/// 3; a base exp of 150 times a multiplier of 0.5 becomes 75, truncated to int.
	/// </summary>
	private IEnumerator DoOpenResult(bool isWin)
	{
		Main.SoundManager.StopBgmSound (SoundManager.BgmName.BossMusic);
		if (isWin)
		{
			Debug.Log ("Main.GameManager.gameScence.stageChoose.regionName :: " + Main.GameManager.gameScence.stageChoose.regionName);

			Main.SoundManager.PlaySFXFromEnum (SoundManager.SfxName.EFS_WinBattle, false); 
			yield return new WaitForSeconds(1.5f);

			if(Main.GameManager.gameScence.stageChoose.regionName == RegionName.DiamondMine)
			{
				this.manageResult.SetDiamondWinResult((int)this.playerAttribute.diamond, this.GetSumCoin());
			}
			else if (Main.GameManager.gameScence.stageChoose.regionName == RegionName.BarbelTower)
			{
				this.manageResult.SetBarbelWinResult (GetStageExpCalculate(), GetSumCoin());
			}
			else if (Main.GameManager.gameScence.stageChoose.regionName == RegionName.BossNest)
			{
				this.manageResult.SetBossNestWinResult (GetStageExpCalculate(), GetSumCoin());
			}
			else if(Main.GameManager.gameScence.stageChoose is StageDaily)
			{
				this.manageResult.SetDailyWinResult (GetStageExpCalculate(), GetSumCoin());
			}
			else
			{
				this.CalculateIncreaseStarCountByHp ();
				this.CalculateIncreaseStarCountByBonusTreasure ();
				var expMultiple = GetExpMultipleFromStar ();
				var exp = (int)(GetStageExpCalculate () * expMultiple);
				this.manageResult.SetGeneralWinResult ((int)this.starCount, exp, this.GetSumCoin ());
			}
		}
		else
		{
			Main.SoundManager.PlaySFXFromEnum (SoundManager.SfxName.LoserSound, false);
			yield return new WaitForSeconds(1.5f);
			this.manageResult.SetLoseResult();
		}
	}

	/// <summary>
	/// Maps 1 to 3 stars to a percentage constant divided by 100; any other count throws.
	/// </summary>
	private float GetExpMultipleFromStar()
	{
		switch ((int)this.starCount) {
			case 1:
				return PGConstants.STAGE_EXP_ONE_STAR_PERCENT/100f;
			case 2:
				return PGConstants.STAGE_EXP_TWO_STAR_PERCENT/100f;
			case 3:
				return PGConstants.STAGE_EXP_THREE_STAR_PERCENT/100f;
			default:
				throw new ArgumentOutOfRangeException("Star count out of range.");
		}
	}

	private void CalculateIncreaseStarCountByHp()
	{
		// Both sides are cast to float so the ratio keeps its fraction: hp 80 of maxHp 100 gives
		// 0.8, which is then compared with the constant.
		float percetHp = (float)(int)playerAttribute.hp/(float)(int)playerAttribute.maxHp;
		if(percetHp >= PGConstants.GAMEPLAY_HP_CONDITION_PERCENT)
		{
			this.starCount = this.starCount + 1;
		}
	}

	private void CalculateIncreaseStarCountByBonusTreasure()
	{
		if ((int)this.treasureCount == 2) {
			this.starCount = this.starCount + 1;
		}
	}

	/// <summary>
	/// The exp comes from a visitor that StageVisitorFactory picks for the chosen stage.
	/// </summary>
	public int GetStageExpCalculate()
	{
		var stage = Main.GameManager.gameScence.stageChoose;
		var visitor = StageVisitorFactory.CreateStageCalculate(stage);
		return visitor.GetCalculateExp();
	}

	/// <summary>
	/// Coins picked up in play plus coins won in gambles.
	/// </summary>
	public int GetSumCoin()
	{
		return (int)this.playerAttribute.coin + (int)this.bonusTreasureCoin;
	}

	private IEnumerator DoSetBossNest()
	{
		this.StartCoroutine(manageUI.SetWarnningSheet(true, true));
		yield return new WaitForSeconds(2.5f);
		this.PlayerStopRun(true);
	}

	/// <summary>
	/// After five seconds without a move, asks the path finder for a path on the map set in
	/// StartTurnProcess. It draws the path and keeps it, without its first cell, in
	/// gemGameplayVectorList.
	/// </summary>
	private IEnumerator CountForPathFinding()
	{
		yield return new WaitForSeconds(5);
		List<Vector2> vectorList = this.pathFindingObj.GetPath();
		List<GemVector> gemVectorList = new List<GemVector>();
		vectorList.ForEach (delegate(Vector2 vector) {
			GemVector vectorTmp = new GemVector((int)vector.x, (int)vector.y);
			gemVectorList.Add(vectorTmp);
		});
		this.DrawPathGemPad (gemVectorList);
		gemVectorList.RemoveAt (0);
		gemGameplayVectorList = gemVectorList;
	}

	#endregion

	#region Debug monster manage
	/// <summary>
	/// Debug handlers wired in Start; the monster ones act only on a living enemy.
	/// </summary>
	public void DebugMonsterAttack(GameObject btn)
	{
		if(enemyCharacterObj.isAlive)
		{
			enemyCharacterObj.AttackAnimation(0);
		}
	}

	public void DebugMonsterSkill(GameObject btn)
	{
		if(enemyCharacterObj.isAlive)
		{
			enemyCharacterObj.MonsterChargeAnimation ();
		}
	}

	public void DebugMonsterDeath(GameObject btn)
	{
		if(enemyCharacterObj.isAlive)
		{
			enemyCharacterObj.SetDeath ();
		}
	}
	public void DebugMonsterSkip(GameObject btn)
	{
		if(enemyCharacterObj.isAlive)
		{
			enemyCharacterObj.Death ();
		}
	}

	public void DebugPlayerMana(GameObject btn)
	{
		playerCharacterObj.PlayerSetSkillPoint (50000);
	}

	public void DebugGuardianMana(GameObject btn)
	{
		manageGuardian.SetManaAllbyPercent (100);
	}

	public void SetDebugContainer(GameObject btn)
	{
		debugContainer.SetActive(!debugContainer.activeSelf);
	}
	#endregion

	#region Gem setup & animate
	/// <summary>
	/// Builds a 30-entry sequence of type indexes, with each type capped at its rounded-up share.
	/// With the values from Awake the caps are red 9, pink ceil(4.5)=5, blue ceil(7.5)=8, gold 3
	/// and purple 6, 31 in all, so 30 draws leave one unit unused. Each draw picks a random type
	/// still in typePool and removes that type once its cap is used. The caps need to total at
	/// least 30 so that typePool still holds a type on every draw.
	/// </summary>
	public void SetGemPool(float redPercent, float pinkPercent, float bluePercent, float goldPercent, float purplePercent)
	{
		int poolMax = 30;
		int red = Mathf.CeilToInt (poolMax * (redPercent/100));
		int pink = Mathf.CeilToInt (poolMax * (pinkPercent/100));
		int blue = Mathf.CeilToInt (poolMax * (bluePercent/100));
		int gold = Mathf.CeilToInt (poolMax * (goldPercent/100));
		int purple = Mathf.CeilToInt (poolMax * (purplePercent/100));

		List<int> typePool = new List<int>() {0,1,2,3,4};
		for (var i = 0; i < poolMax; i = i + 1) {
			var randIndex = UnityEngine.Random.Range(0, typePool.Count);
			var type = typePool[randIndex];
			gemRandomPool.Add(type);
			switch((GemType)type)
			{
			    case GemType.AttackGem:
					red = red - 1;
					if(red <= 0)
					{
						typePool.Remove(type);
					}
					break;
				case GemType.PotionGem:
					pink = pink - 1;
					if(pink <= 0)
					{
						typePool.Remove(type);
					}
					break;
				case GemType.SkillGem:
					blue = blue - 1;
					if(blue <= 0)
					{
						typePool.Remove(type);
					}
					break;
				case GemType.CoinGem:
					gold = gold - 1;
					if(gold <= 0)
					{
						typePool.Remove(type);
					}
					break;
				case GemType.PetGem:
					purple = purple - 1;
					if(purple <= 0)
					{
						typePool.Remove(type);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Fills every empty cell in all 12 rows. Rows below GEM_NUM_ROW_VISIBLE get a visible sprite
	/// and GEM_TAG; the rest stay hidden.
	/// </summary>
	private void InitGemOnGameplay()
	{
		Vector3 position = new Vector3 (0, 0, 0);
		for (int row = 0; row < GEM_NUM_ROW; row++) {
			for (int column = 0; column < GEM_NUM_COLUMN; column++) {
				position = GetCell (row, column);
				if (arrayGem [row, column].IsNull()) {
					GemObject gem = SpawnGem (row, column, position);
					arrayGem [row, column] = gem;
					SpriteRenderer gemposition = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gem.gameObject, "GemPlay").GetComponent<SpriteRenderer>();
					if(row < GEM_NUM_ROW_VISIBLE)
					{
						gemposition.enabled = true;
						gem.tag = GEM_TAG;
					}
					else
					{
						gemposition.enabled = false;
						gem.tag = GEM_INVISIBLE_TAG;
					}
				}
			}
		}

		// The first check removes any starting runs; once the board is stable it ends loading and
		// starts DoStartGame.
		this.Check3MatchGem ();
	}


	/// <summary>
	/// Starts a drag on a visible gem with the full drag time. In the tutorial the touch is ignored
	/// during a study step, and while a gem sequence is unfinished only the gem at its first vector
	/// may be picked.
	/// </summary>
	public void OnTouchGem(GemObject gemObj)
	{
		if (gemObj.row < GEM_NUM_ROW_VISIBLE) {
			if (isTutorial) {
				if (tutorialPlugin.isOnStudyProcess) {
					return;
				}
				if (tutorialPlugin.isGemNotComplete) {
					GemVector vector = tutorialPlugin.GetGemVectorSequnceFromIndex (0);
					if (vector.IsNotNull ()) {
						if (vector.row != gemObj.row || vector.column != gemObj.column) {		
							return;
						}
					}
				}
			}
			isGemAnimation = true;
			timeDraging = playerAttribute.dragTime;
			manageUI.SetTimeActive (true);
			manageUI.SetTimingScaleBar (1f);
			isDragging = true;
			firstGemObject = gemObj;
			firstGemObject.isGemDragging = true;
			firstGemObject.OrderToFront ();
			isSwaped = false;
		}
	}

	/// <summary>
	/// Keeps the held gem under the pointer at z -0.2, in front of the grid.
	/// </summary>
	public void OnMouseDrag(){
		if (isDragging && firstGemObject.IsNotNull()) {
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			firstGemObject.transform.position = new Vector3 (mousePosition.x, mousePosition.y, -0.2f);
		}
	}

	/// <summary>
	/// Releases the held gem: it tweens back to its real cell, and the tween's end runs
	/// Check3MatchGem. isDragging is cleared before that, since Check3MatchGem does nothing while
	/// it is true. A finished move clears the hint line and counts down the friend, or resets an
	/// unfinished tutorial sequence; an unfinished move restarts the hint timer.
	/// </summary>
	public void OnMouseUp()
	{
		if(firstGemObject.IsNotNull())
		{
			// timeObj plays only when the release came from the drag time running out.
			if(timeDraging <= 0f && isGemUpdate)
			{
				manageUI.timeObj.Play ();
			}
			isGemUpdate = false;
			var posibleGemPosition = new Vector3(0, 0, 0);
			timeDraging = 0;
			isDragging = false;
			this.OnMoveSwapGem(firstGemObject, firstGemObject.GetRealPosition());
			firstGemObject.OrderToBack ();
			posibleGemPosition = firstGemObject.gameObject.transform.position;
			firstGemObject.gameObject.transform.position = posibleGemPosition;
			firstGemObject.isGemDragging = false;
			firstGemObject = null;
			manageUI.SetTimingScaleBar (0);
			if (isSwaped == true) {
				if (isTutorial && tutorialPlugin.isGemNotComplete && tutorialPlugin.tmpGemVectorList.Count > 0) {
					isSwaped = false;
					tutorialPlugin.ResetGemSequence ();
				} else {
					this.DisableLine ();
					isReadyForNextGemSequence = true;
					if (playerAttribute.friend != null) {
						this.CheckFriend ();
					}
				}
			} else {
				this.StartCoroutine ("CountForPathFinding");
			}
		}
	}

	/// <summary>
	/// Spawns hidden gems into empty cells of the hidden rows only; visible cells are filled by
	/// gems dropping from above.
	/// </summary>
	private void RefillGem()
	{
		//if gemObj is null then create
		Vector3 position = new Vector3 (0, 0, 0);
		for (int row = GEM_NUM_ROW_VISIBLE; row < GEM_NUM_ROW; row++) {
			for (int column = 0; column < GEM_NUM_COLUMN; column++) {
				position = GetCell (row, column);
				if (arrayGem [row, column].IsNull()) {
					GemObject gem = SpawnGem (row, column, position);
					arrayGem [row, column] = gem;
					SpriteRenderer gemposition = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gem.gameObject, "GemPlay").GetComponent<SpriteRenderer>();
					gemposition.enabled = false;
					gem.tag = GEM_INVISIBLE_TAG;
				}
				
			}
		}

	
	}

	/// <summary>
	/// Creates a gem under the container, names its object after the type set by CreateSelf, and
	/// shows or hides it by row. Returns null when the prefab has no GemObject.
	/// </summary>
	private GemObject SpawnGem(int indexRow, int indexColumn, Vector3 position)
	{
		GameObject gemObj = MonoSingleton<GameObjectUtil>.Instance.AddChild (this.container, this.gemPrefab);
		GemObject objG = gemObj.GetComponent<GemObject>();
		if (objG.IsNotNull()) {
			objG.CreateSelf(gemObj, indexRow, indexColumn, position);
			gemObj.name = objG.gemType.ToString ();
			GameObject gemPlayObj = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (gemObj, "GemPlay");
			if (gemPlayObj.IsNotNull()) {
				SpriteRenderer gemSprite = gemPlayObj.GetComponent<SpriteRenderer> ();
				if (indexRow < GEM_NUM_ROW_VISIBLE) {
					if (gemSprite.IsNotNull()) {
						gemSprite.enabled = true;
					}
					gemObj.tag = GEM_TAG;
				} else {
					if (gemSprite.IsNotNull()) {
						gemSprite.enabled = false;
					}
					gemObj.tag = GEM_INVISIBLE_TAG;
				}
			}
		}
		return objG;
	}

	/// <summary>
	/// Closes the holes left by removed gems with one column pass per removed gem. Each pass walks
	/// upward from the removed gem's row and moves every gem above down one slot. A clone keeps the
	/// gem's old cell, the gem takes the hole's cell, tag and visibility, and its old slot is
	/// nulled and becomes the next hole. The top slot of the column ends empty for RefillGem.
	/// </summary>
	public void OnMoveGemEmptyDown(List<GemObject> matchGemList)
	{
		if (matchGemList.IsNull() || matchGemList.Count == 0) {
			return;
		}

		int count = 0;
		GemObject gObj = null;
		// Holds its own copy of the entries because matchGemList is cleared at the end, while
		// DoDestroyRemovedGem still needs the gems.
		List<GemObject> removeGemList = new List<GemObject> ();

		foreach (GemObject foo in matchGemList) {
			gObj = foo;
			removeGemList.Add (foo);
			if (gObj.IsNull()) {
				continue;		//pass to forEach
			}
			int tmpIndex = 1;
			for (int i = gObj.row + tmpIndex; i < GEM_NUM_ROW; i++) {
				GemObject nextObj = arrayGem [i, gObj.column];

				Vector3 position = GetCell (gObj.row, gObj.column);
				if (nextObj.IsNotNull()) {
					GemObject gemClone = (GemObject)nextObj.Clone ();
					nextObj.row = gObj.row;
					nextObj.column = gObj.column;
					nextObj.x = position.x;
					nextObj.y = position.y;
					nextObj.z = position.z;
					SpriteRenderer nextObjPos = nextObj.GetComponentInChildren<SpriteRenderer> ();
					if(nextObj.row >= GEM_NUM_ROW_VISIBLE)
					{
						nextObj.tag = GEM_INVISIBLE_TAG;
						if (nextObjPos.IsNotNull ()) {
							nextObjPos.enabled = false;
						}
					}
					else
					{
						nextObj.tag = GEM_TAG;
						if (nextObjPos.IsNotNull ()) {
							nextObjPos.enabled = true;
						}
					}
					arrayGem [gObj.row, gObj.column] = nextObj;
					arrayGem [gemClone.row, gemClone.column] = null;
					gObj = gemClone;
					// Only the last removed gem's pass, at the top row, triggers the follow-up. It
					// goes through the tween's finish callback if a gem moved there, otherwise
					// through DoFinishGemMoveColumn. Either way OnAnimateMoveCompletedCallBack
					// runs once per call.
					if(count == matchGemList.Count - 1 && i == GEM_NUM_ROW-1)
					{
						OnMoveGemDownEmptyGem(nextObj, position, true);
					}
					else
					{
						OnMoveGemDownEmptyGem(nextObj, position, false);
					}
				} else {
					if(count == matchGemList.Count - 1 && i == GEM_NUM_ROW-1)
					{
						StartCoroutine(DoFinishGemMoveColumn());
					}
				}
			}
			count++;
		}
		StartCoroutine (DoDestroyRemovedGem(removeGemList));

		matchGemList.Clear ();
	}

	/// <summary>
	/// Turns gemCount random visible Normal gems into changeTo, each at most once; if fewer are
	/// available, all of them change.
	/// </summary>
	public void RandomGemToState(int gemCount, GemObject.GemState changeTo)
	{
		Debug.Log ("RandomGemToState gemCount :: " + gemCount + " :: changeTo :: " + changeTo);
		List<GemObject> backupList = new List<GemObject> ();
		List<GemObject> fromList = new List<GemObject> ();
		for(int row = 0; row < GEM_NUM_ROW_VISIBLE; row++)
		{
			for (int column = 0; column < 6; column++)
			{
				GemObject gem = arrayGem [row, column];
				if(gem.state == GemObject.GemState.Normal)
				{
					fromList.Add (gem);
				}
				else
				{
					backupList.Add (gem);
				}
			}
		}
		if(gemCount > fromList.Count)
		{
			ChangeGemListToState(fromList, changeTo);
			return;
		}
		for(int aploop = 0; aploop < gemCount; aploop++)
		{
			int randIndex = UnityEngine.Random.Range(0,fromList.Count);
			Debug.Log ("RandomGemToState index :: " + randIndex);
			GemObject gemTarget = fromList [randIndex];
			gemTarget.SetState (changeTo);
			backupList.Add (gemTarget);
			fromList.Remove (gemTarget);
		}
	}

	/// <summary>
	/// Like RandomGemToState, but picks visible Normal gems of fromType and changes their type.
	/// </summary>
	public void RandomGemTypeToType(int gemCount, GemType fromType, GemType changeTo)
	{
		Debug.Log ("RandomGemToState gemCount :: " + gemCount + " :: changeTo :: " + changeTo);
		List<GemObject> backupList = new List<GemObject> ();
		List<GemObject> fromList = new List<GemObject> ();
		for(int row = 0; row < GEM_NUM_ROW_VISIBLE; row++)
		{
			for (int column = 0; column < 6; column++)
			{
				GemObject gem = arrayGem [row, column];
				if(gem.gemType == fromType && gem.state == GemObject.GemState.Normal)
				{
					fromList.Add (gem);
				}
				else
				{
					backupList.Add (gem);
				}
			}
		}
		if(gemCount > fromList.Count)
		{
			ChangeGemListToType(fromList, changeTo);
			return;
		}
		for(int aploop = 0; aploop < gemCount; aploop++)
		{
			int randIndex = UnityEngine.Random.Range(0,fromList.Count);
			Debug.Log ("RandomGemToState index :: " + randIndex);
			GemObject gemTarget = fromList [randIndex];
			gemTarget.SetGemType (changeTo);
			backupList.Add (gemTarget);
			fromList.Remove (gemTarget);
		}
	}

	/// <summary>
	/// Picks visible Normal gems not already of type changeTo and changes their type.
	/// </summary>
	public void RandomGemToType(int gemCount, GemType changeTo)
	{
		Debug.Log ("RandomGemToState gemCount :: " + gemCount + " :: changeTo :: " + changeTo);
		List<GemObject> backupList = new List<GemObject> ();
		List<GemObject> fromList = new List<GemObject> ();
		for(int row = 0; row < GEM_NUM_ROW_VISIBLE; row++)
		{
			for (int column = 0; column < 6; column++)
			{
				GemObject gem = arrayGem [row, column];
				if(gem.gemType != changeTo && gem.state == GemObject.GemState.Normal)
				{
					fromList.Add (gem);
				}
				else
				{
					backupList.Add (gem);
				}
			}
		}
		if(gemCount > fromList.Count)
		{
			ChangeGemListToType(fromList, changeTo);
			return;
		}
		for(int aploop = 0; aploop < gemCount; aploop++)
		{
			int randIndex = UnityEngine.Random.Range(0,fromList.Count);
			Debug.Log ("RandomGemToState index :: " + randIndex);
			GemObject gemTarget = fromList [randIndex];
			gemTarget.SetGemType (changeTo);
			backupList.Add (gemTarget);
			fromList.Remove (gemTarget);
		}
	}

	/// <summary>
	/// Picks visible gems that are not in the Normal state and cures them one by one. Asking for
	/// more than exist sets all of them to Normal through SetState instead of CureGem.
	/// </summary>
	public void RocoverCurseGemToNormal(int gemCount)
	{
		Debug.Log ("RocoverCurseGemToNormal :: " + gemCount);
		List<GemObject> backupList = new List<GemObject> ();
		List<GemObject> fromList = new List<GemObject> ();
		for(int row = 0; row < GEM_NUM_ROW_VISIBLE; row++)
		{
			for (int column = 0; column < 6; column++)
			{
				GemObject gem = arrayGem [row, column];
				if(gem.state == GemObject.GemState.Normal)
				{
					backupList.Add (gem);
				}
				else
				{
					fromList.Add (gem);
				}
			}
		}
		if(gemCount > fromList.Count)
		{
			ChangeGemListToState(fromList, GemObject.GemState.Normal);
			return;
		}
		for(int aploop = 0; aploop < gemCount; aploop++)
		{
			int randIndex = UnityEngine.Random.Range(0,fromList.Count);
			GemObject gemTarget = fromList [randIndex];
			gemTarget.CureGem ();
			backupList.Add (gemTarget);
			fromList.Remove (gemTarget);
		}
	}

	/// <summary>
	/// Sets the state of every visible gem of the given type, whatever its current state.
	/// </summary>
	public void ChangeTypeToState(GemType type, GemObject.GemState changeTo)
	{
		for(int row = 0; row < GEM_NUM_ROW_VISIBLE; row++)
		{
			for (int column = 0; column < 6; column++)
			{
				GemObject gem = arrayGem [row, column];
				if(gem.gemType == type)
				{
					gem.SetState (changeTo);
				}
			}
		}
	}

	public void ChangeGemListToState(List<GemObject> targetList, GemObject.GemState changeTo)
	{
		foreach(GemObject gem in targetList)
		{
			gem.SetState (changeTo);
		}
	}

	public void ChangeGemListToType(List<GemObject> targetList, GemType changeTo)
	{
		foreach(GemObject gem in targetList)
		{
			gem.SetGemType (changeTo);
		}
	}

	/// <summary>
	/// Changes every visible gem, including those not in the Normal state.
	/// </summary>
	public void ChangeAllGemToType(GemType changeTo)
	{
		for(int row = 0; row < GEM_NUM_ROW_VISIBLE; row++)
		{
			for (int column = 0; column < 6; column++)
			{
				GemObject gem = arrayGem [row, column];
				gem.SetGemType (changeTo);
			}
		}
	}

	public void ChangeGemFromType(GemType targetType, GemType changeTo)
	{
		for(int row = 0; row < GEM_NUM_ROW_VISIBLE; row++)
		{
			for (int column = 0; column < 6; column++)
			{
				GemObject gem = arrayGem [row, column];
				if(gem.gemType == targetType)
				{
					gem.SetGemType (changeTo);
				}
			}
		}
	}

	/// <summary>
	/// Applies a full 12-row type layout, where a 9 leaves that cell unchanged. Types are set
	/// directly and redrawn with RenderSprite rather than through SetGemType.
	/// </summary>
	public void ChangeAllGemToArray(int[,] gemArray)
	{
		for(int row = 0; row < GEM_NUM_ROW; row++)
		{
			for (int column = 0; column < 6; column++)
			{
				GemObject gem = arrayGem [row, column];
				if(gemArray[row, column] != 9)
				{
					gem.gemType = (GemType)gemArray[row, column];
					gem.RenderSprite ();
				}
			}
		}
	}

	/// <summary>
	/// Draws one line segment from each cell of the path toward the next, placed at the gem's
	/// position. Segments along a row turn 180 degrees when the next cell is to the left; segments
	/// along a column turn -90 when the next row is lower and 90 when it is higher. The first child
	/// of every segment but the last is hidden.
	/// </summary>
	public void DrawPathGemPad(List<GemVector> gemList)
	{
		Debug.Log ("DrawPathGemPad gemList :: " + gemList.Count);
		foreach(GemVector gemVector in gemList)
		{
			if(gemList.IndexOf(gemVector) + 1 < gemList.Count)
			{
				GemObject gemObj = arrayGem [gemVector.row, gemVector.column];
				GemVector next = gemList [gemList.IndexOf (gemVector) + 1];
				GameObject lineObj = MonoSingleton<GameObjectUtil>.Instance.AddChild(this.lineContrainer, linePrefab);
				lineObj.transform.position = gemObj.transform.position;
				if (gemList.IndexOf (gemVector) < gemList.Count - 2) {
					lineObj.transform.GetChild (0).gameObject.SetActive (false);
				}
				
				//if gem and next is same row ( x coor)
				if(gemObj.row == next.row)
				{
					if(gemObj.column > next.column)
					{
						lineObj.transform.eulerAngles = new Vector3(0f, 0f, 180f);
					}
				}
				//if gem and next is same column ( y coor)
				else if(gemObj.row > next.row)
				{
					lineObj.transform.eulerAngles = new Vector3(0f, 0f, -90f);
				}
				else
				{
					lineObj.transform.eulerAngles = new Vector3(0f, 0f, 90f);
				}
			}
		}
	}

	public void ClearGemVectorList()
	{
		gemGameplayVectorList.Clear ();
	}

	public void DisableLine()
	{
		this.ClearGemVectorList ();
		MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(this.lineContrainer);
	}
	#endregion

	#region Tween Animate
	/// <summary>
	/// Same tween as OnMoveGemDown; with isCallOnComplete set, the finish runs
	/// OnAnimateMoveCompletedCallBack once.
	/// </summary>
	private void OnMoveGemDownEmptyGem(GemObject tweenerGemObject, Vector3 toPosition, bool isCallOnComplete)
	{
		if(isCallOnComplete)
		{
			TweenPosition tweenPosition = TweenPosition.Begin(tweenerGemObject.gameObject, TIME_SWAP_GEM, toPosition);
			tweenPosition.method = UITweener.Method.EaseInOut;
			EventDelegate onFinnish = new EventDelegate(this.OnAnimateMoveCompletedCallBack);
			onFinnish.oneShot = true;
			tweenPosition.AddOnFinished(onFinnish);
		}
		else
		{
			TweenPosition tweenPosition = TweenPosition.Begin(tweenerGemObject.gameObject, TIME_SWAP_GEM, toPosition);
			tweenPosition.method = UITweener.Method.EaseInOut;
		}
	}

	public void OnMoveGemDown(GemObject tweenerGemObject, Vector3 toPosition)
	{
		TweenPosition tweenPosition = TweenPosition.Begin(tweenerGemObject.gameObject, TIME_SWAP_GEM, toPosition);
		tweenPosition.method = UITweener.Method.EaseInOut;
	}

	/// <summary>
	/// Tweens a released gem back to its cell; the finish runs Check3MatchGem once.
	/// </summary>
	private void OnMoveSwapGem(GemObject tweenerGemObject, Vector3 toPosition)
	{
		TweenPosition tweenPosition = TweenPosition.Begin(tweenerGemObject.gameObject, TIME_SWAP_GEM, toPosition);
		tweenPosition.method = UITweener.Method.EaseInOut;
		EventDelegate onFinnish = new EventDelegate(this.OnGemIsFinishCallBack);
		onFinnish.oneShot = true;
		tweenPosition.AddOnFinished(onFinnish);
	}

	public void DestroyRemovedGem(List<GemObject> removedGemList)
	{
		foreach(GemObject gemR in removedGemList)
		{
			if(gemR.IsNotNull())
			{
				gemR.DestroySelfObject ();
			}
		}
	}

	//animate method
	private IEnumerator DoDestroyRemovedGem(List<GemObject> removedGemList)
	{
		// Destroyed once the drop tween has had its time to run.
		yield return new WaitForSeconds (TIME_SWAP_GEM);
		this.DestroyRemovedGem (removedGemList);
	}

	private IEnumerator WaitForMoveGemDown(List<GemObject> matchGemList)
	{
		yield return new WaitForSeconds (DELAY_TIME);
		this.OnMoveGemEmptyDown (matchGemList);
	}
		

	/// <summary>
	/// Used when no gem moved into the top row on the last pass, so the cascade still continues
	/// after the tween time.
	/// </summary>
	private IEnumerator DoFinishGemMoveColumn()
	{
		yield return new WaitForSeconds (TIME_SWAP_GEM);
		OnAnimateMoveCompletedCallBack ();
	}
	#endregion

	#region flag 3 match gem
	/// <summary>
	/// Scans the visible rows for runs of three or more and stores each run as a list. The first
	/// pass walks each row left to right and the second each column bottom to top. A run's first
	/// three gems are added when the count reaches 3, each later match adds one more, and the run
	/// is stored when the type changes or the line ends. Example: a row A A A B B B stores A at
	/// columns 0 to 2 when B appears, and B at columns 3 to 5 at column 5.
	/// </summary>
	public void Check3MatchGem()
	{
		// Does nothing while a gem is held.
		if (!isDragging) {
		int countmatch = 0;
		GemObject lastGemObj = null;
		ArrayList stackList = new ArrayList ();

		//loop vertical (match column)
		for (int row = 0; row < GEM_NUM_ROW_VISIBLE; row++) {
				stackList.Clear ();
			for (int column = 0; column < GEM_NUM_COLUMN; column++) {
				GemObject gObj = arrayGem [row, column];
				if(lastGemObj.IsNotNull() 
					&& gObj.gemType == lastGemObj.gemType)
				{
					//pass this if statement
					countmatch = countmatch + 1;
					if (countmatch == NORMAL_GEM_MATCH_NUMBER) {
						for (int cIndex = NORMAL_GEM_MATCH_NUMBER - 1; cIndex >= 0; cIndex--) {
							GemObject xxx = arrayGem [row, column - cIndex];
							stackList.Add (xxx);
						}
					} else if (countmatch > NORMAL_GEM_MATCH_NUMBER) {
						stackList.Add (gObj);
					}
					if (gObj.column == 5 && stackList.Count > 0) {	//if last column
							stackMatchGemArray.Add (stackList.Clone());
					}
				} else {
						if (stackList.Count > 0) {
						stackMatchGemArray.Add (stackList.Clone());
					}
					lastGemObj = gObj;
					countmatch = 1;
						stackList.Clear ();
					}
			}
					// Reset per line so that runs never continue across rows.
					countmatch = 0;
					lastGemObj = null;
					stackList.Clear ();
			}

		//loop horizontal (match row)
			for (int column = 0; column < GEM_NUM_COLUMN; column++) {
				for (int row = 0; row < GEM_NUM_ROW_VISIBLE; row++) {
				GemObject gObj = arrayGem [row, column];
				if(lastGemObj.IsNotNull() 
					&& gObj.gemType == lastGemObj.gemType)
				{
					//pass this if statement
					countmatch = countmatch + 1;
					if(countmatch == NORMAL_GEM_MATCH_NUMBER)
					{
						for(int rIndex = NORMAL_GEM_MATCH_NUMBER-1; rIndex >= 0; rIndex--)
							{
								GemObject xxx = arrayGem [row - rIndex, column];
								stackList.Add (xxx);
							}
						}
						else if(countmatch > NORMAL_GEM_MATCH_NUMBER)
					{
						stackList.Add (gObj);
					}
					if(gObj.row == GEM_NUM_ROW_VISIBLE - 1
							&& stackList.Count > 0)
					{	//if last visible row
								stackMatchGemArray.Add (stackList.Clone());
					}
				} else {
							if (stackList.Count > 0) {
								stackMatchGemArray.Add (stackList.Clone());
							}
					lastGemObj = gObj;
					countmatch = 1;
							stackList.Clear ();
						}
					}
					countmatch = 0;
			lastGemObj = null;
			stackList.Clear ();
		}
		// A stable board ends loading, or after a finished move ends the turn; otherwise the runs
		// go through CheckCross.
		if (stackMatchGemArray.Count == 0) {
			if(isGameLoading)
			{
				isGameLoading = false;
				manageUI.SetLoadPanel ();
				StartCoroutine (DoStartGame ());
			}
			else
			{
				if(isTutorial && isReadyForNextGemSequence)
				{
					tutorialPlugin.GemSequenceDone();
					isReadyForNextGemSequence = false;
				}
				if(isSwaped)
				{
					this.EndTurnProcess();
					manageUI.SetComboAnimation(false);
				}
			}
			isGemAnimation = false;
			// Combo and the animation flag reset only once the board is stable.
			combo = 1;
			}else
			{
			//find conecters
				CheckCross();
				// Cleared after removal has read the groups, so the next check starts from empty
				// stacks.
				DoOnClearFlag3Match ();
			}
		}
	}

	/// <summary>
	/// Folds the raw runs into groups. With one run left, it becomes a group and removal starts;
	/// with more, a copy of the first run goes to CheckMerge. Each step removes one run net, so the
	/// recursion ends with a single call to CheckForRemove.
	/// </summary>
	public void CheckCross()
	{
		ArrayList focusMatchGem = new ArrayList ();

		if (stackMatchGemArray.Count == 1) {
			stackMatchAfterMergeGemArray.Add (stackMatchGemArray [0]);
			CheckForRemove ();
		} else if (stackMatchGemArray.Count > 1) {
			foreach (ArrayList matchGem in stackMatchGemArray) {
				if (focusMatchGem.Count == 0) {
					focusMatchGem = new ArrayList (matchGem);
				} else {
					CheckMerge (focusMatchGem);
					break;
				}
			}
		} 

	}

	/// <summary>
	/// Drops the first run from the stack and looks for a gem instance it shares with any other
	/// run. A shared gem merges the two runs; with none, the run is final and moves to the merged
	/// list before folding continues.
	/// </summary>
	public void CheckMerge(ArrayList focusMatchArray)
	{
		stackMatchGemArray.RemoveAt (0);

		foreach (GemObject g in focusMatchArray) {
			foreach (ArrayList cs in stackMatchGemArray) {
				foreach (GemObject c in cs) {
					if (g.gemType == c.gemType && g.GetInstanceID () == c.GetInstanceID ()) {
						Merge (focusMatchArray, cs);
						return;
					}
				}
			}
		}
		stackMatchAfterMergeGemArray.Add (focusMatchArray.Clone ());
		CheckCross ();
	}

	/// <summary>
	/// Appends the other run's gems, removes that run and passes the union on for de-duplication. A
	/// row run a b c and a column run c d e become a b c c d e here.
	/// </summary>
	public void Merge(ArrayList focusMatchArray, ArrayList matchArray)
	{
		foreach (GemObject gem in matchArray) {
			focusMatchArray.Add (gem);
		}
		stackMatchGemArray.Remove (matchArray);
		RecheckMergeArray (focusMatchArray);
	}

	/// <summary>
	/// Keeps the first copy of each gem instance, so a b c c d e becomes a b c d e. The result goes
	/// to the end of the stack to be compared again with the remaining runs.
	/// </summary>
	public void RecheckMergeArray(ArrayList matchGem)
	{
		ArrayList newList = new ArrayList ();

		foreach(GemObject g in matchGem)
		{
			//if you found a [1,1] so you want to check same [1,1]
			if(newList.IsNotNull())
			{
				int iSame = 0;
				foreach (GemObject xxx in newList) {
					if (g.GetInstanceID () == xxx.GetInstanceID ()) {
						iSame++;
					}
				}
				//if not have you can insert Same[1,1]
				if (iSame == 0) {
					newList.Add (g);
				}
			}
			else
			{
				newList.Add (g);
			}
		}
		stackMatchGemArray.Add (newList.Clone());
		CheckCross ();
	}

	/// <summary>
	/// While bonus pads are present, counts matched gems that sit on a bonus cell and have the
	/// cell's type. Removal runs first; then, if the count in this single step reaches the number
	/// of bonus cells, the gamble is set up. Example: three bonus cells all covered by matching
	/// gems in one step give 3 &gt;= 3.
	/// </summary>
	public void CheckForRemove()
	{
		int gemMatchTreasureCount = 0;
		List<GemObject> listGemRemove = new List<GemObject>();

		foreach (ArrayList item in stackMatchAfterMergeGemArray) {
			if (isBonus) {
				foreach(GemObject gem in item)
				{
					listGemRemove.Add (gem);
					foreach (BonusCell celTmp in enemyCharacterObj.enemyObj.bonusCellList) {
						if (gem.row == celTmp.row && gem.column == celTmp.column && gem.gemType == celTmp.cellType) {
							gemMatchTreasureCount = gemMatchTreasureCount + 1;
						}
					}
				}
			}
		}
		ReMoveGemMatch ();
		if (isBonus
			&& gemMatchTreasureCount >= enemyCharacterObj.enemyObj.bonusCellList.Count) {
			this.SetBonusTime ();
		}
	}

	#endregion
}
