using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The gem battle: moves along the hint, the monsters' turns, the end (win, loss, revive) and the board's rules.
[Collection("Game")]
public class BattleTests
{
	/// <summary>
	/// Tests of the "Game" collection share this fixture, and xUnit runs them one at a time, since
	/// they all drive the one running game.
	/// </summary>
	private readonly GameFixture fixture;

	public BattleTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	private static GamePlayController Battle => GamePlayController.Instance;

	/// <summary>
	/// The corner gem stands for the whole board: true once it takes a touch again, allowing 30 s
	/// for a turn's falls and the monsters' turn.
	/// </summary>
	private static bool Ready()
	{
		return GameFixture.RunUntil(() => Battle.ReadyToTouch(Battle.arrayGem[0, 0]), 30f);
	}

	// The board at rest: matched gems gone and the ones above fallen (a few rounds of falling take well under 3 s), and the
	// turn they ended played out (its attacks may have won the battle).
	private static void Settle()
	{
		// A condition that is never true just runs the game for the time given.
		GameFixture.RunUntil(() => false, 3f);
		Assert.True(GameFixture.RunUntil(() => Battle.manageResult.resultPanel.activeSelf || Battle.ReadyToTouch(Battle.arrayGem[0, 0]), 30f));
	}

	// A battle to play on: the running one, else Forest 1 for the hero.
	private static void EnsureBattle()
	{
		// A new battle is also started when a result is showing or another member is signed in,
		// since other tests sign in members of their own.
		if (Main.GameManager.onScene != GameManager.Scene.Game || Battle == null || Battle.manageResult.resultPanel.activeSelf || Singleton<SaveManager>.Instance.userID != "hero")
		{
			GameFixture.SignIn("hero");
			Assert.True(WorldTests.StartMapStage(1));
		}
		Assert.True(Ready());
	}

	// The board as a pattern of the four other kinds with no three alike (1 + (row + 2 * column) % 4), then the given cells
	// ("row,column" with ';') made attack gems, the kind the hint looks for first.
	private static void SetBoard(string cells, params (int row, int column, int type)[] more)
	{
		// Row 0 reads 1,3,1,3...; row 1 reads 2,4,2,4...; each column cycles 1,2,3,4. The pattern
		// fills all GEM_NUM_ROW rows, not only the GEM_NUM_ROW_VISIBLE ones that Drag reads.
		int[,] board = new int[GamePlayController.GEM_NUM_ROW, GamePlayController.GEM_NUM_COLUMN];
		for (int row = 0; row < GamePlayController.GEM_NUM_ROW; row++)
			for (int column = 0; column < GamePlayController.GEM_NUM_COLUMN; column++)
				board[row, column] = 1 + (row + 2 * column) % 4;
		foreach (string cell in cells.Split(';', System.StringSplitOptions.RemoveEmptyEntries))
		{
			board[int.Parse(cell.Split(',')[0]), int.Parse(cell.Split(',')[1])] = (int)GemType.AttackGem;
		}
		// These are set after the attack gems, so a cell named in both takes the kind given here.
		foreach (var (row, column, type) in more)
		{
			board[row, column] = type;
		}
		Battle.ChangeAllGemToArray(board);
	}

	// A finger on the board through the engine's input: a press on the first cell, a move onto each next one (the gem held
	// swaps with the gem it meets there) and a release; the board before the gem is let go.
	private static GemType[,] Drag(params Vector3[] cells)
	{
		foreach (Vector3 cell in cells)
		{
			// Each point is held for 0.2 s of play, so the game sees the press and then each move.
			Input.SetMouse(Camera.main.WorldToScreenPoint(cell), true);
			GameFixture.RunUntil(() => false, 0.2f);
		}
		// Read before the release, which ends the move and starts clearing matches; only the rows
		// in sight.
		GemType[,] types = new GemType[GamePlayController.GEM_NUM_ROW_VISIBLE, GamePlayController.GEM_NUM_COLUMN];
		for (int row = 0; row < GamePlayController.GEM_NUM_ROW_VISIBLE; row++)
			for (int column = 0; column < GamePlayController.GEM_NUM_COLUMN; column++)
				types[row, column] = Battle.arrayGem[row, column].gemType;
		Input.SetMouse(Input.mousePosition, false);
		GameFixture.RunUntil(() => false, 0.1f);
		return types;
	}

	// Where the gems of those cells (row, column) rest now.
	private static Vector3[] Cells(params (int row, int column)[] cells)
	{
		// Positions are read once, before any drag, so the path stays on those cells while gems
		// swap under it.
		return cells.Select(c => Battle.arrayGem[c.row, c.column].transform.position).ToArray();
	}

	// The hint the game draws once the board has rested a while (a line from each gem of the path to the next; the newest
	// drawing last), followed with a finger; the board before the gem is let go.
	private static GemType[,] MoveAlongHint()
	{
		GamePlayController g = Battle;
		Assert.True(GameFixture.RunUntil(() => g.gemGameplayVectorList.Count > 0, 10f));
		Transform lines = g.lineContrainer.transform;
		// The first line of the newest drawing sits Count lines from the end (5 lines and a 2-step
		// hint give child 3) and marks where the path starts; the listed cells follow it.
		List<Vector3> path = new List<Vector3> { lines.GetChild(lines.childCount - g.gemGameplayVectorList.Count).position };
		path.AddRange(Cells(g.gemGameplayVectorList.Select(v => (v.row, v.column)).ToArray()));
		return Drag(path.ToArray());
	}

	// Moves along the hint until the result shows.
	private static void PlayUntilResult()
	{
		// At most 40 moves, so a battle that does not end fails rather than hangs.
		for (int move = 0; move < 40; move++)
		{
			// Either the battle has ended or a new hint is drawn to follow.
			Assert.True(GameFixture.RunUntil(() => Battle.manageResult.resultPanel.activeSelf || Battle.gemGameplayVectorList.Count > 0, 30f));
			if (Battle.manageResult.resultPanel.activeSelf)
			{
				return;
			}
			MoveAlongHint();
		}
		Assert.Fail("The battle did not end.");
	}

	// A drag from row 3 into row 2, under the guardians' buttons and the skill icon (whose colliders are the UI's, not the board's).
	[Fact]
	public void ADragThatLinesUpThreeHurtsTheMonsterAndItsTurnComes()
	{
		EnsureBattle();
		MonsterCharacter monster = Battle.enemyCharacterObj;
		int hp = monster.enemyObj.GetHp(), turn = monster.enemyObj.GetTurn();
		// Dragging (3,2) up onto (2,2) lines it up with (2,0) and (2,1).
		SetBoard("2,0;2,1;3,2");
		Drag(Cells((3, 2), (2, 2)));
		// A killed monster may already be replaced by the next one, so either counts as a hit.
		Assert.True(GameFixture.RunUntil(() => monster.enemyObj.GetHp() < hp || Battle.enemyCharacterObj != monster, 10f));
		Settle();
		// A monster still standing has come a turn nearer to its strike.
		Assert.True(monster.isDeath || monster.enemyObj.GetTurn() != turn);
	}

	[Theory]
	[InlineData(RegionName.Forest)]
	[InlineData(RegionName.BossNest)]
	[InlineData(RegionName.DiamondMine)]
	[InlineData(RegionName.DailyDungeon)]
	[InlineData(RegionName.BarbelTower)]
	public void AWinSubmitsTheStageAndShowsTheRewardsThenItsHomeButtonLeadsHome(RegionName region)
	{
		GameFixture.SignIn("hero");
		int exp = (int)fixture.ServerMember()["exp"];
		Assert.True(region == RegionName.Forest ? WorldTests.StartMapStage(1) : WorldTests.StartSpecialStage(region));
		PlayUntilResult();
		Assert.True(Battle.manageResult.winPanel.activeSelf);
		// The win panel can show before the server has the stage, so the exp is waited for.
		Assert.True(GameFixture.RunUntil(() => (int)fixture.ServerMember()["exp"] > exp, 10f));
		if (region == RegionName.Forest)
		{
			// A two-star win (the win, and the hero's hp above 30 %): Forest 1's 20 exp by GetExpMultipleFromStar's 75 %.
			Assert.Equal(2, (int)Battle.starCount);
			Assert.Equal(exp + 15, (int)fixture.ServerMember()["exp"]);
			Assert.Contains(fixture.ServerMember()["stageGenerals"], s => (int)s["stageGeneralID"] == 1 && (int)s["star"] >= 2);
		}
		// The region's own win panel: its buttons show once the result can be accepted.
		GameObject buttons = Battle.manageResult.winPanel.transform.Find("ButtonContainer").gameObject;
		Assert.True(GameFixture.RunUntil(() => buttons.activeSelf, 10f));
		GameFixture.Tap(buttons.transform.Find("HomeBTN").gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Home, 10f));
	}

	[Fact]
	public void AWinThatFillsTheExpBarShowsTheLevelUpThenTheWayBackOpensTheNextStage()
	{
		GameFixture.SignIn("climber");
		Assert.True(WorldTests.StartMapStage(1));
		PlayUntilResult();
		Transform root = GameObject.Find("UI Root").transform;
		// Looked up afresh each time among UI Root's direct children; null once the dialog is
		// gone.
		System.Func<Transform> dialog = () => root.Cast<Transform>().FirstOrDefault(t => t.name == "LevelUpPanel(Clone)");
		Assert.True(GameFixture.RunUntil(() => dialog() != null, 10f));
		GameObject panel = dialog().gameObject;
		GameObject levelBox = GameObjectUtil.Instance.FindChildGameObject(panel, "LevelLabelBg");
		Assert.Equal("LV.2", GameObjectUtil.Instance.FindChildGameObject(levelBox, "LevelLabel").GetComponent<UILabel>().text);
		Assert.Equal(2, (int)fixture.ServerMember()["level"]);
		GameFixture.Tap(GameObjectUtil.Instance.FindChildGameObject(panel, "AcceptButton"));
		Assert.True(GameFixture.RunUntil(() => dialog() == null, 5f));
		// The way back: the region's stages, the next one open.
		GameFixture.Tap(Battle.manageResult.winPanel.transform.Find("ButtonContainer/AcceptBTN").gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.World, 10f));
		LevelManage levels = WorldTests.Comic();
		Assert.True(WorldTests.Open(levels, 2));
		WorldTests.TapStage(levels, 2);
		ReadyToPlayManage ready = WorldManage.Instance.readyToPlayManage;
		Assert.True(ready.gameObject.activeInHierarchy);
		Assert.Equal("Forest 2", ready.transform.Find("LevelName").GetComponents<UILabel>().Single().text);
	}

	[Fact]
	public void ALossOffersRevivesForDiamondsOrAnAdThenGivingUpLeaves()
	{
		GameFixture.SignIn("hero");
		int diamond = (int)fixture.ServerMember()["diamond"];
		Assert.True(WorldTests.StartMapStage(4, false, "SandStage")); // Beach 1, a deadly stage
		PlayUntilResult();
		GameObject lost = Battle.manageResult.losePanel;
		Assert.True(lost.activeSelf);
		GameFixture.Tap(lost.transform.Find("ReviveBTN").gameObject);
		GameFixture.Tap(GameFixture.LastDialog().yesButton);
		Assert.True(GameFixture.RunUntil(() => !Battle.manageResult.resultPanel.activeSelf, 10f));
		// The diamond revive took 5 diamonds.
		Assert.Equal(diamond - 5, (int)fixture.ServerMember()["diamond"]);
		Assert.Equal((int)Battle.playerAttribute.maxHp, (int)Battle.playerAttribute.hp);
		// Beaten again: an ad revives once for free.
		PlayUntilResult();
		GameObject ads = lost.transform.Find("ADSButton").gameObject;
		Assert.True(ads.activeSelf);
		GameFixture.Tap(ads);
		Assert.True(GameFixture.RunUntil(() => !Battle.manageResult.resultPanel.activeSelf, 10f));
		// The ad revive cost nothing.
		Assert.Equal(diamond - 5, (int)fixture.ServerMember()["diamond"]);
		PlayUntilResult();
		// After the ad revive, the third loss no longer offers the ad.
		Assert.False(ads.activeSelf);
		GameFixture.Tap(lost.transform.Find("QuitBTN").gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.World, 10f));
	}

	// Playing again after a loss: the helper choice for the same stage, whose play button starts it anew.
	[Fact]
	public void ALostStagesRestartButtonLeadsToTheHelperChoiceForItAgain()
	{
		GameFixture.SignIn("hero");
		Assert.True(WorldTests.StartMapStage(4, false, "SandStage")); // Beach 1, a deadly stage
		PlayUntilResult();
		GameObject lost = Battle.manageResult.losePanel;
		Assert.True(lost.activeSelf);
		GameFixture.Tap(lost.transform.Find("RestartBTN").gameObject);
		Assert.True(GameFixture.RunUntil(WorldTests.HelperChoiceReady, 10f));
		Assert.Equal(4, (int)Main.GameManager.stageForReady.id);
		GameFixture.Tap(FriendController.Instance.playButton.gameObject);
		Assert.True(GameFixture.RunUntil(() => Battle != null && !Battle.isGameLoading, 10f));
		Assert.Equal(4, (int)((StageGeneral)Main.GameManager.gameScence.stageChoose).id);
	}

	// The back key pauses the battle; the pause panel's home button, once confirmed, leaves it.
	[Fact]
	public void TheBackKeyPausesTheBattleWhoseHomeButtonLeavesIt()
	{
		EnsureBattle();
		// The key is held for 0.1 s and let go, so the game reads one press.
		Input.SetKey(KeyCode.Escape, true);
		GameFixture.RunUntil(() => false, 0.1f);
		Input.SetKey(KeyCode.Escape, false);
		GameObject pause = Battle.manageUI.pausePanel;
		Assert.True(pause.activeSelf && Battle.isPauseGame);
		GameFixture.Tap(pause.transform.Find("BackHomeBTN").gameObject);
		GameFixture.Tap(GameFixture.LastDialog().yesButton);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Home, 10f));
	}

	// The battle's pause button pauses it; the pause panel switches the sound and the music (kept in PlayerPrefs) and resumes it.
	[Fact]
	public void ThePauseButtonPausesTheBattleWhosePanelSwitchesTheSoundAndResumesIt()
	{
		EnsureBattle();
		GameObject pause = Battle.manageUI.pausePanel;
		GameFixture.Tap(Battle.transform.Find("PauseBTN").gameObject);
		Assert.True(pause.activeSelf && Battle.isPauseGame);
		GameObject sound = pause.transform.Find("SFX").gameObject, music = pause.transform.Find("BGM").gameObject;
		// Each tap switches one setting; both must be on beforehand, since one tap each has to
		// turn both off.
		GameFixture.Tap(sound);
		GameFixture.Tap(music);
		Assert.False(Main.SoundManager.isSfxEnabled || Main.SoundManager.isBgmEnabled);
		GameFixture.Tap(sound);
		GameFixture.Tap(music);
		Assert.True(Main.SoundManager.isSfxEnabled && Main.SoundManager.isBgmEnabled);
		GameFixture.Tap(pause.transform.Find("ResumeBTN").gameObject);
		Assert.False(pause.activeSelf || Battle.isPauseGame);
	}

	[Fact]
	public void SkillGemsFillTheHerosManaAndTheSkillStrikesTheMonster()
	{
		EnsureBattle();
		PlayerAttribute hero = Battle.playerAttribute;
		hero.mg = 0; // an empty mana bar to start from
		// The same shape as the first drag test, in kind 2.
		SetBoard("", (2, 0, 2), (2, 1, 2), (3, 2, 2));
		Drag(Cells((3, 2), (2, 2)));
		// The matches may end the battle first; then there is nothing left to test.
		Assert.True(GameFixture.RunUntil(() => Battle.manageResult.resultPanel.activeSelf || Battle.ReadyToSkill() && hero.mg >= hero.player.playerSkillModel.playerSelectedSkill.sl.mpUse, 30f));
		if (Battle.manageResult.resultPanel.activeSelf)
		{
			return;
		}
		MonsterCharacter monster = Battle.enemyCharacterObj;
		int hp = monster.enemyObj.GetHp();
		GameFixture.Tap(Battle.manageUI.playerIconSkill.gameObject);
		Assert.Equal(0, (int)hero.mg);
		Assert.True(GameFixture.RunUntil(() => monster.enemyObj.GetHp() < hp, 5f));
		Settle();
	}

	// The buffs on (won at the gamble, from a guardian's skill): one won again while it is on takes the place of the one on,
	// and at the start of the next turn each works with its own value and turns.
	[Fact]
	public void BuffsWorkEachWithItsOwnValueAndOneWonAgainIsRenewed()
	{
		EnsureBattle();
		PlayerAttribute hero = Battle.playerAttribute;
		// Power Up for 1 turn, then again for 3 turns: only one Power Up stays, with 3 turns.
		hero.AddBuffList(new Skill("Power Up", "Power Up", (int)SkillType.Buff, 1, 150, 1, 1));
		hero.AddBuffList(new Skill("Power Up", "Power Up", (int)SkillType.Buff, 1, 150, 3, 1));
		hero.AddBuffList(new Skill("Coin Buff", "Coin Buff", (int)SkillType.Buff, 1, 50, 3, 1));
		Assert.Equal(3, (int)hero.buffList.Single(s => s.name == "Power Up").sl.turn);
		SetBoard("2,0;2,1;3,2");
		Drag(Cells((3, 2), (2, 2)));
		Settle();
		if (!Battle.manageResult.resultPanel.activeSelf)
		{
			// Each works with its own value (attack 150, coin 50), and both counts fell from 3 to
			// 2 over the turn.
			Assert.Equal((150, 50), ((int)hero.attackBuffValue, (int)hero.coinBuffValue));
			Assert.Equal(new[] { 2, 2 }, hero.buffList.Select(s => (int)s.sl.turn));
		}
		// Reset to no buffs, attack 100 and coin 0, since later tests may play on in this battle.
		hero.buffList.ToList().ForEach(hero.RemoveBuffList);
		hero.attackBuffValue = 100;
		hero.coinBuffValue = 0;
	}

	[Fact]
	public void PetGemsChargeTheGuardianWhoseSkillStrikesTheMonster()
	{
		EnsureBattle();
		Guardians guardian = Battle.manageGuardian.currentGuardianData;
		// After the swap, (2,2) joins row 2 with (2,0) and (2,1) and column 2 with (0,2) and
		// (1,2): five kind-4 gems at once.
		SetBoard("", (2, 0, 4), (2, 1, 4), (3, 2, 4), (1, 2, 4), (0, 2, 4));
		Drag(Cells((3, 2), (2, 2)));
		Assert.True(GameFixture.RunUntil(() => Battle.manageResult.resultPanel.activeSelf || guardian.gateComplete && Battle.ReadyToGuardiansSkill(), 30f));
		if (Battle.manageResult.resultPanel.activeSelf)
		{
			return;
		}
		MonsterCharacter monster = Battle.enemyCharacterObj;
		int hp = monster.enemyObj.GetHp();
		GameFixture.Tap(Object.FindObjectsOfType<GuardianButton>().First(b => b.guardian == guardian).gameObject);
		Assert.False(guardian.gateComplete);
		Assert.True(GameFixture.RunUntil(() => monster.enemyObj.GetHp() < hp, 10f));
		Settle();
	}

	[Fact]
	public void MatchingTheBossBonusCellsOpensTheGambleForATreasureOfTheServers()
	{
		GameFixture.SignIn("gambler");
		Assert.True(WorldTests.StartSpecialStage(RegionName.BossNest));
		// Moves are made until the second wave comes; a 1 s pause after each lets the turn go on.
		while (Battle.manageEnemy.wave < 2)
		{
			Assert.True(Ready());
			MoveAlongHint();
			GameFixture.RunUntil(() => false, 1f);
		}
		Settle();
		// The boss's bonus cells: an attack gem at (0,0) and a potion gem at (1,2), both in matches.
		// (The last move's turn is still open: once these matches fall through, it goes on with the gamble.)
		Assert.True(Battle.isBonus);
		string wealth = Wealth();
		SetBoard("0,0;0,1;0,2", (1, 2, 1), (2, 2, 1), (3, 2, 1));
		// Matches the board as set, without a drag.
		Battle.Check3MatchGem();
		GambleManager gamble = Battle.gembleManage;
		// The spin is ready once its button has a click handler.
		Assert.True(GameFixture.RunUntil(() => gamble.gameObject.activeSelf && UIEventListener.Get(gamble.spin).onClick != null, 10f));
		Assert.True(Battle.isPauseGame);
		// The app paused and resumed before the spin asks the server for nothing.
		gamble.gameObject.SendMessage("OnApplicationPause", true);
		gamble.gameObject.SendMessage("OnApplicationPause", false);
		// Time for any request to reach the server.
		GameFixture.RunUntil(() => false, 2f);
		Assert.Equal(wealth, Wealth());
		GameFixture.Tap(gamble.spin);
		Assert.True(GameFixture.RunUntil(() => gamble.retryContinuePanel.activeSelf, 20f));
		Assert.NotEqual(wealth, Wealth());
		GameFixture.Tap(gamble.continueBtn);
		Assert.True(Ready());
		Assert.False(gamble.gameObject.activeSelf);
	}

	// What a treasure can add to: items, guardians' souls, diamonds, coin and energy.
	private string Wealth()
	{
		var member = fixture.ServerMember();
		// One string of all the counts, so a change to any of them shows as a difference.
		return member["inventory"].Count() + "/" + member["guardians"].Sum(g => (int)g["soul"]) + "/" + member["diamond"] + "/" + member["coin"] + "/" + member["energy"];
	}

	/// <summary>
	/// Three in a row or a column, four, and an L of five are matched; two alone, three with a gap,
	/// or a line in row 5, out of sight, are not.
	/// </summary>
	[Theory]
	[InlineData("0,0;0,1;0,2", 3)]
	[InlineData("0,4;1,4;2,4", 3)]
	[InlineData("0,2;0,3;0,4;0,5", 4)]
	[InlineData("0,0;0,1;0,2;1,0;2,0", 5)]
	[InlineData("0,0;0,1", 0)]
	[InlineData("0,0;0,2;0,3", 0)]
	[InlineData("5,0;5,1;5,2", 0)]
	public void ThreeOrMoreAlikeInSightAreMatched(string cells, int matched)
	{
		EnsureBattle();
		SetBoard(cells);
		Battle.Check3MatchGem();
		// A matched gem shows by its gemPlay being off; empty cells are skipped.
		Assert.Equal(matched, Battle.arrayGem.Cast<GemObject>().Count(gem => gem != null && !gem.gemPlay.activeSelf));
		Settle();
	}

	/// <summary>
	/// Two attack gems side by side or with a gap, and a third away from them that the hint must
	/// bring into line.
	/// </summary>
	[Theory]
	[InlineData("0,0;0,1;3,4")]
	[InlineData("0,0;0,2;3,4")]
	[InlineData("0,5;1,5;4,0")]
	[InlineData("3,1;4,1;0,5")]
	public void TheHintLeadsAGemToLineUpThree(string cells)
	{
		EnsureBattle();
		SetBoard(cells);
		GemType[,] board = MoveAlongHint();
		bool lined = false;
		for (int row = 0; row < board.GetLength(0); row++)
			for (int column = 0; column < board.GetLength(1); column++)
			{
				// Three attack gems in a row or a column anywhere in sight.
				lined |= column + 2 < board.GetLength(1) && Enumerable.Range(column, 3).All(c => board[row, c] == GemType.AttackGem);
				lined |= row + 2 < board.GetLength(0) && Enumerable.Range(row, 3).All(r => board[r, column] == GemType.AttackGem);
			}
		Assert.True(lined);
		Settle();
	}

	[Theory]
	[InlineData(false, 2)]
	[InlineData(true, 3)]
	public void EachRoundOfFallingMatchesRaisesTheCombo(bool linesUpAfterFalling, int highestCombo)
	{
		EnsureBattle();
		// Three along the bottom; when they go, the gems above fall and (when set so) two of them line up with (0,3).
		SetBoard("0,0;0,1;0,2", linesUpAfterFalling ? new[] { (1, 1, 1), (1, 2, 1), (0, 3, 1) } : new (int, int, int)[0]);
		int combo = 0;
		Battle.Check3MatchGem();
		// Sampled every frame for 3 s, keeping the highest.
		GameFixture.RunUntil(() => { combo = Mathf.Max(combo, (int)Battle.combo); return false; }, 3f);
		Assert.Equal(highestCombo, combo);
		// Back at 1 once the falls are over.
		Assert.Equal(1, (int)Battle.combo);
		Settle();
	}

	/// <summary>
	/// Guardian 2 against monster 3 adds 50 points to the multiplier (100 gives 150, and 130 gives
	/// 180, not 195). Against monster 1 it stays at 100, and guardian 1 against monster 1 gets 50.
	/// </summary>
	[Theory]
	[InlineData(2, 3, 100, 150)]
	[InlineData(2, 1, 100, 100)]
	[InlineData(1, 1, 100, 50)]
	[InlineData(2, 3, 130, 180)]
	public void GuardiansStrikeByTheirElementAgainstTheMonsters(int guardianID, int monsterID, int multiplier, int percent)
	{
		GameFixture.SignIn("hero");
		Guardians guardian = Main.GameManager.player.guardians.guardiansList.First(g => g.refID == guardianID);
		Enemy monster = Singleton<EnemyModelContainer>.Instance.CreateStageEnemyFromID(monsterID, 1, EnemyType.Normal, 0);
		Assert.Equal(percent, Main.ElementManager.modelContainer.GetGuardianAttackDamagePercent(guardian, monster, multiplier));
	}

	// Forest 3 with Alice as the helper (of "ally": a friend helps a member once a day): her button counts the moves down from 6.
	// Before, a tap does nothing (its collider is off from the first move on); after, it brings her in and the count starts again.
	[Fact]
	public void TheHelpersButtonBringsTheFriendInOnceSixMovesAreMade()
	{
		GameFixture.SignIn("ally");
		Assert.True(WorldTests.StartMapStage(3, true));
		Assert.Equal("Alice", Battle.playerAttribute.friend.name);
		// Exactly one helper button is on the board.
		GameObject button = Object.FindObjectsOfType<FriendButton>().Single().gameObject;
		for (int move = 0; move < 6; move++)
		{
			Assert.True(Ready());
			if (move == 1)
			{
				// One move in, the count is at 5 and the tap is ignored.
				GameFixture.Tap(button);
				Assert.False(Battle.isOnFriendAnimation);
				Assert.Equal(5, (int)Battle.trunToFriend);
			}
			MoveAlongHint();
			Settle();
		}
		Assert.True(Battle.onFriend);
		GameFixture.Tap(button);
		Assert.True(Battle.isOnFriendAnimation);
		// Bringing her in sets the count back to 6.
		Assert.Equal(6, (int)Battle.trunToFriend);
		Assert.False(Battle.onFriend);
		Assert.True(GameFixture.RunUntil(() => !Battle.isOnFriendAnimation, 20f));
	}
}
