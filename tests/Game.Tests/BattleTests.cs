using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The gem battle: moves along the hint, the monsters' turns, the end (win, loss, revive) and the board's rules.
[Collection("Game")]
public class BattleTests
{
	private readonly GameFixture fixture;

	public BattleTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	private static GamePlayController Battle => GamePlayController.Instance;

	private static bool Ready()
	{
		return GameFixture.RunUntil(() => Battle.ReadyToTouch(Battle.arrayGem[0, 0]), 30f);
	}

	// The board at rest: matched gems gone and the ones above fallen (a few rounds of falling take well under 3 s), and the
	// turn they ended played out (its attacks may have won the battle).
	private static void Settle()
	{
		GameFixture.RunUntil(() => false, 3f);
		Assert.True(GameFixture.RunUntil(() => Battle.manageResult.resultPanel.activeSelf || Battle.ReadyToTouch(Battle.arrayGem[0, 0]), 30f));
	}

	// A battle to play on: the running one, else Forest 1 for the hero.
	private static void EnsureBattle()
	{
		if (Main.GameManager.onScene != GameManager.Scene.Game || Battle == null || Battle.manageResult.resultPanel.activeSelf || Singleton<SaveManager>.Instance.userID != "hero")
		{
			GameFixture.SignIn("hero");
			Assert.True(WorldTests.StartForestStage(1));
		}
		Assert.True(Ready());
	}

	// The board as a pattern of the four other kinds with no three alike (1 + (row + 2 * column) % 4), then the given cells
	// ("row,column" with ';') made attack gems, the kind the hint looks for first.
	private static void SetBoard(string cells, params (int row, int column, int type)[] more)
	{
		int[,] board = new int[GamePlayController.GEM_NUM_ROW, GamePlayController.GEM_NUM_COLUMN];
		for (int row = 0; row < GamePlayController.GEM_NUM_ROW; row++)
			for (int column = 0; column < GamePlayController.GEM_NUM_COLUMN; column++)
				board[row, column] = 1 + (row + 2 * column) % 4;
		foreach (string cell in cells.Split(';', System.StringSplitOptions.RemoveEmptyEntries))
		{
			board[int.Parse(cell.Split(',')[0]), int.Parse(cell.Split(',')[1])] = (int)GemType.AttackGem;
		}
		foreach (var (row, column, type) in more)
		{
			board[row, column] = type;
		}
		Battle.ChangeAllGemToArray(board);
	}

	// Drags a gem along the path finder's hint, as a player following it does; the board before the gem is let go.
	private static GemType[,] MoveAlongHint()
	{
		GamePlayController g = Battle;
		g.pathFindingObj.SetMap(g.arrayGem);
		List<Vector2> path = g.pathFindingObj.GetPath();
		GemObject gem = g.arrayGem[(int)path[0].x, (int)path[0].y];
		g.OnTouchGem(gem);
		foreach (Vector2 step in path.Skip(1))
		{
			gem.OnTriggerEnter(g.arrayGem[(int)step.x, (int)step.y].GetComponent<BoxCollider>());
		}
		GemType[,] types = new GemType[GamePlayController.GEM_NUM_ROW_VISIBLE, GamePlayController.GEM_NUM_COLUMN];
		for (int row = 0; row < GamePlayController.GEM_NUM_ROW_VISIBLE; row++)
			for (int column = 0; column < GamePlayController.GEM_NUM_COLUMN; column++)
				types[row, column] = g.arrayGem[row, column].gemType;
		g.OnMouseUp();
		return types;
	}

	// Moves along the hint until the result shows.
	private static void PlayUntilResult()
	{
		for (int move = 0; move < 40; move++)
		{
			Assert.True(GameFixture.RunUntil(() => Battle.manageResult.resultPanel.activeSelf || Battle.ReadyToTouch(Battle.arrayGem[0, 0]), 30f));
			if (Battle.manageResult.resultPanel.activeSelf)
			{
				return;
			}
			MoveAlongHint();
		}
		Assert.Fail("The battle did not end.");
	}

	[Fact]
	public void AMoveAlongTheHintHurtsTheMonsterAndItsTurnComes()
	{
		EnsureBattle();
		MonsterCharacter monster = Battle.enemyCharacterObj;
		int hp = monster.enemyObj.GetHp(), turn = monster.enemyObj.GetTurn();
		SetBoard("0,0;0,1;3,4");
		MoveAlongHint();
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
	public void AWinSubmitsTheStageAndShowsTheRewards(RegionName region)
	{
		GameFixture.SignIn("hero");
		int exp = (int)fixture.ServerMember()["exp"];
		Assert.True(region == RegionName.Forest ? WorldTests.StartForestStage(1) : WorldTests.StartSpecialStage(region));
		PlayUntilResult();
		Assert.True(Battle.manageResult.winPanel.activeSelf);
		Assert.True(GameFixture.RunUntil(() => (int)fixture.ServerMember()["exp"] > exp, 10f));
		if (region == RegionName.Forest)
		{
			// A two-star win (the win, and the hero's hp above 30 %): Forest 1's 20 exp by GetExpMultipleFromStar's 75 %.
			Assert.Equal(2, (int)Battle.starCount);
			Assert.Equal(exp + 15, (int)fixture.ServerMember()["exp"]);
			Assert.Contains(fixture.ServerMember()["stageGenerals"], s => (int)s["stageGeneralID"] == 1 && (int)s["star"] >= 2);
		}
	}

	[Fact]
	public void AWinThatFillsTheExpBarShowsTheLevelUpBeforeTheWayOut()
	{
		GameFixture.SignIn("climber");
		Assert.True(WorldTests.StartForestStage(1));
		PlayUntilResult();
		Transform root = GameObject.Find("UI Root").transform;
		System.Func<Transform> dialog = () => root.Cast<Transform>().FirstOrDefault(t => t.name == "LevelUpPanel(Clone)");
		Assert.True(GameFixture.RunUntil(() => dialog() != null, 10f));
		GameObject panel = dialog().gameObject;
		GameObject levelBox = GameObjectUtil.Instance.FindChildGameObject(panel, "LevelLabelBg");
		Assert.Equal("LV.2", GameObjectUtil.Instance.FindChildGameObject(levelBox, "LevelLabel").GetComponent<UILabel>().text);
		Assert.Equal(2, (int)fixture.ServerMember()["level"]);
		GameObjectUtil.Instance.FindChildGameObject(panel, "AcceptButton").SendMessage("OnClick");
		Assert.True(GameFixture.RunUntil(() => dialog() == null, 5f));
		Battle.manageResult.AcceptBackToWorldMap();
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.World, 10f));
	}

	[Fact]
	public void ALossOffersRevivesForDiamondsOrAnAdThenGivingUpLeaves()
	{
		GameFixture.SignIn("hero");
		int diamond = (int)fixture.ServerMember()["diamond"];
		Assert.True(WorldTests.StartSpecialStage(RegionName.BarbelTower, 2)); // the tower's deadly stage
		PlayUntilResult();
		Assert.True(Battle.manageResult.losePanel.activeSelf);
		Battle.manageResult.OnSubmitRevive();
		Assert.True(GameFixture.RunUntil(() => !Battle.manageResult.resultPanel.activeSelf, 10f));
		Assert.Equal(diamond - 5, (int)fixture.ServerMember()["diamond"]);
		Assert.Equal((int)Battle.playerAttribute.maxHp, (int)Battle.playerAttribute.hp);
		// Beaten again: an ad revives once for free.
		PlayUntilResult();
		GameObject ads = GameObjectUtil.Instance.FindChildGameObject(Battle.manageResult.losePanel, "ADSButton");
		Assert.True(ads.activeSelf);
		ads.GetComponent<ReviveButton>();
		ads.SendMessage("OnClick");
		Assert.True(GameFixture.RunUntil(() => !Battle.manageResult.resultPanel.activeSelf, 10f));
		Assert.Equal(diamond - 5, (int)fixture.ServerMember()["diamond"]);
		PlayUntilResult();
		Assert.False(ads.activeSelf);
		Battle.manageResult.AcceptLost();
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Home, 10f));
	}

	[Fact]
	public void SkillGemsFillTheHerosManaAndTheSkillStrikesTheMonster()
	{
		EnsureBattle();
		PlayerAttribute hero = Battle.playerAttribute;
		hero.mg = 0; // an empty mana bar to start from
		SetBoard("", (0, 0, 2), (0, 1, 2), (0, 2, 2));
		Battle.Check3MatchGem();
		Settle();
		if (Battle.manageResult.resultPanel.activeSelf)
		{
			EnsureBattle();
		}
		MoveAlongHint();
		Assert.True(GameFixture.RunUntil(() => Battle.manageResult.resultPanel.activeSelf || Battle.ReadyToSkill() && hero.mg >= hero.player.playerSkillModel.playerSelectedSkill.sl.mpUse, 30f));
		if (Battle.manageResult.resultPanel.activeSelf)
		{
			return;
		}
		MonsterCharacter monster = Battle.enemyCharacterObj;
		int hp = monster.enemyObj.GetHp();
		Battle.manageUI.playerIconSkill.GetComponent<PlaySkillButton>();
		Battle.manageUI.playerIconSkill.gameObject.SendMessage("OnClick");
		Assert.Equal(0, (int)hero.mg);
		Assert.True(GameFixture.RunUntil(() => monster.enemyObj.GetHp() < hp, 5f));
		Settle();
	}

	[Fact]
	public void PetGemsChargeTheGuardianWhoseSkillStrikesTheMonster()
	{
		EnsureBattle();
		Guardians guardian = Battle.manageGuardian.currentGuardianData;
		SetBoard("", (0, 0, 4), (0, 1, 4), (0, 2, 4), (1, 0, 4), (2, 0, 4));
		Battle.Check3MatchGem();
		Settle();
		if (Battle.manageResult.resultPanel.activeSelf)
		{
			EnsureBattle();
		}
		MoveAlongHint();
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
		Battle.Check3MatchGem();
		GambleManager gamble = Battle.gembleManage;
		Assert.True(GameFixture.RunUntil(() => gamble.gameObject.activeSelf && UIEventListener.Get(gamble.spin).onClick != null, 10f));
		Assert.True(Battle.isPauseGame);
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
		return member["inventory"].Count() + "/" + member["guardians"].Sum(g => (int)g["soul"]) + "/" + member["diamond"] + "/" + member["coin"] + "/" + member["energy"];
	}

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
		Assert.Equal(matched, Battle.arrayGem.Cast<GemObject>().Count(gem => gem != null && !gem.gemPlay.activeSelf));
		Settle();
	}

	[Theory]
	[InlineData("0,0;0,1;3,4")]
	[InlineData("0,0;0,2;3,4")]
	[InlineData("0,5;1,5;4,0")]
	public void TheHintLeadsAGemToLineUpThree(string cells)
	{
		EnsureBattle();
		SetBoard(cells);
		GemType[,] board = MoveAlongHint();
		bool lined = false;
		for (int row = 0; row < board.GetLength(0); row++)
			for (int column = 0; column < board.GetLength(1); column++)
			{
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
		GameFixture.RunUntil(() => { combo = Mathf.Max(combo, (int)Battle.combo); return false; }, 3f);
		Assert.Equal(highestCombo, combo);
		Assert.Equal(1, (int)Battle.combo);
		Settle();
	}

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
}
