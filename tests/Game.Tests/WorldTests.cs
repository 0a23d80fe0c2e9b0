using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The world map, its regions and stages, the special stages of Home's hot topics, and the start of a stage.
[Collection("Game")]
public class WorldTests
{
	private readonly GameFixture fixture;

	public WorldTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	// The signed-in member as the server holds it now.
	// The world map with a region opened as its map button does, past the region's comic.
	public static LevelManage OpenRegion(string mapButton)
	{
		Main.GameManager.ChangeScene(GameManager.Scene.World);
		GameFixture.RunUntil(() => false, 1f);
		GameObject button = GameObject.Find(mapButton);
		button.GetComponent<WorldMapButton>().ChooseMap();
		LevelManage levels = WorldManage.Instance.levelManage;
		ComicLWF comic = levels.comicContainer.GetComponentInChildren<ComicLWF>(true);
		if (levels.comicContainer.activeSelf && comic != null)
		{
			GameFixture.RunUntil(() => false, 2f);
			GameFixture.Tap(comic.label.gameObject);
		}
		Assert.True(GameFixture.RunUntil(() => levels.levelGrid.transform.childCount > 0, 5f));
		return levels;
	}

	// Forest's stage of that id through Ready-to-play and the friend panel (a friend helps once a day: only when asked); true when the battle opened.
	public static bool StartForestStage(int stageID, bool withFriend = false)
	{
		OpenRegion("ForestStage").levelGrid.transform.Find(stageID.ToString()).GetComponent<LevelButton>().ChooseStage();
		GameFixture.RunUntil(() => false, 0.5f);
		GameObject start = WorldManage.Instance.readyToPlayManage.startButton;
		start.GetComponent<ReadyToPlayButton>();
		start.SendMessage("OnClick");
		Assert.True(GameFixture.RunUntil(() => FriendController.Instance != null && FriendController.Instance.grid.transform.childCount > 0, 10f));
		if (withFriend)
		{
			FriendController.Instance.grid.transform.GetChild(0).GetComponent<FriendChooseButton>().ChooseFriend();
		}
		FriendController.Instance.playButton.GetComponent<StartButton>().OnClick();
		return GameFixture.RunUntil(() => GamePlayController.Instance != null && GamePlayController.Instance.manageResult != null && !GamePlayController.Instance.isGameLoading, 10f);
	}

	// A special stage from Home's boss or special panel, the first one the member can still play (of that stageSpecialID when given); true when the battle opened.
	public static bool StartSpecialStage(RegionName region, int stageSpecialID = 0)
	{
		HotTopicManager topics = HotTopicManager.Instance;
		topics.ChangePanel(region == RegionName.BossNest ? Topics.Boss : Topics.Special);
		GameFixture.RunUntil(() => false, 1f);
		if (region != RegionName.BossNest)
		{
			topics.specialManage.SetSpecialStage(region);
		}
		Transform grid = region == RegionName.BossNest ? topics.bossManage.bossGrid.transform : topics.specialManage.specialGrid.transform;
		Assert.True(GameFixture.RunUntil(() => grid.childCount > 0, 10f));
		BossAndSpecialLevelButton stage = grid.Cast<Transform>().Select(t => t.GetComponent<BossAndSpecialLevelButton>())
			.First(b => b.isDailyStage ? !b.stageDailyHolding.isPlayed : b.stageHolding.remainRound > 0 && !b.isCleared && (stageSpecialID == 0 || b.stageHolding.stageSpecialID == stageSpecialID));
		stage.ChooseStageLevel();
		return GameFixture.RunUntil(() => GamePlayController.Instance != null && GamePlayController.Instance.manageResult != null && !GamePlayController.Instance.isGameLoading, 10f);
	}

	[Fact]
	public void TheMapOpensTheRegionsAndStagesTheMemberHasReached()
	{
		GameFixture.SignIn("veteran");
		LevelManage levels = OpenRegion("ForestStage");
		Assert.False(GameObject.Find("SandStage").GetComponent<BoxCollider>().enabled);
		Assert.True(GameObject.Find("ForestStage").GetComponent<BoxCollider>().enabled);
		Assert.Equal("FOREST", levels.stageName.text);
		// Buttons are named after their stage: Forest 1 is open to all, Forest 3 waits for Forest 2.
		Assert.True(levels.levelGrid.transform.Find("1").GetComponent<BoxCollider>().enabled);
		Assert.False(levels.levelGrid.transform.Find("3").GetComponent<BoxCollider>().enabled);
		Assert.Equal("3", GameObjectUtil.Instance.FindChildGameObject(levels.levelGrid.transform.Find("1").gameObject, "EnergyNumber").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ReadyToPlayStartsTheStageWithTheChosenFriendForItsEnergy()
	{
		GameFixture.SignIn("hero");
		int energy = (int)fixture.ServerMember()["energy"];
		Assert.True(StartForestStage(1, true));
		Assert.Equal(1, (int)((StageGeneral)Main.GameManager.gameScence.stageChoose).id);
		Assert.NotNull(GamePlayController.Instance.playerAttribute.friend);
		Assert.Equal(energy - 3, (int)fixture.ServerMember()["energy"]);
	}

	// Its inventory button leads to the Inventory scene; back from there, the world opens on the same stage's panel.
	[Fact]
	public void ReadyToPlayOpensAgainAfterTheEquipmentIsEdited()
	{
		GameFixture.SignIn("veteran");
		OpenRegion("ForestStage").levelGrid.transform.Find("2").GetComponent<LevelButton>().ChooseStage();
		GameFixture.RunUntil(() => false, 0.5f);
		GameFixture.Tap(WorldManage.Instance.readyToPlayManage.inventoryButton);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Inventory, 10f));
		GameFixture.RunUntil(() => false, 1f);
		GameFixture.Tap(MonoInstance<StatusBar>.Instance.backButton.gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.World, 10f));
		GameFixture.RunUntil(() => false, 1f);
		Assert.True(WorldManage.Instance.readyToPlayManage.gameObject.activeInHierarchy);
		Assert.Equal(2, (int)Main.GameManager.stageForReady.id);
	}

	[Fact]
	public void TooLittleEnergyIsRefusedBeforeTheServerIsAsked()
	{
		GameFixture.SignIn("tired");
		int energy = (int)fixture.ServerMember()["energy"];
		Assert.False(StartForestStage(1));
		Assert.Equal(GameManager.Scene.Friends, Main.GameManager.onScene);
		Assert.True((int)fixture.ServerMember()["energy"] >= energy);
		GameFixture.Tap(StatusBar.Instance.homeButton.gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Home, 5f));
	}

	[Fact]
	public void ABossWithNoRoundsLeftIsRefreshedForDiamonds()
	{
		GameFixture.SignIn("refresher");
		int diamond = (int)fixture.ServerMember()["diamond"];
		Assert.True(StartSpecialStage(RegionName.BossNest));
		GameFixture.SignIn("refresher");
		Assert.True(StartSpecialStage(RegionName.BossNest));
		GameFixture.SignIn("refresher");
		HotTopicManager.Instance.ChangePanel(Topics.Boss);
		Transform grid = HotTopicManager.Instance.bossManage.bossGrid.transform;
		Assert.True(GameFixture.RunUntil(() => grid.childCount > 0, 10f));
		BossAndSpecialLevelButton boss = grid.GetChild(0).GetComponent<BossAndSpecialLevelButton>();
		Assert.Equal(0, boss.stageHolding.remainRound);
		BossAndSpecialRefeshButton refresh = GameObjectUtil.Instance.FindChildGameObject(boss.gameObject, "RefeshButton").GetComponent<BossAndSpecialRefeshButton>();
		Assert.True(refresh.gameObject.activeSelf);
		refresh.ConfirmRefresh();
		Assert.True(GameFixture.RunUntil(() => boss.stageHolding.remainRound == 2, 10f));
		Assert.Equal(diamond - 10, (int)fixture.ServerMember()["diamond"]);
		Assert.False(refresh.gameObject.activeSelf);
	}

	// Only the day's dungeon is listed; past midnight, yesterday's (still on the list) is refused with 301 EXPIRED_STAGE: no battle, no energy taken.
	[Fact]
	public void APastDaysDailyDungeonIsRefused()
	{
		GameFixture.SignIn("novice");
		HotTopicManager.Instance.ChangePanel(Topics.Special);
		GameFixture.RunUntil(() => false, 1f);
		HotTopicManager.Instance.specialManage.SetSpecialStage(RegionName.DailyDungeon);
		Transform grid = HotTopicManager.Instance.specialManage.specialGrid.transform;
		Assert.True(GameFixture.RunUntil(() => grid.childCount > 0, 10f));
		GameFixture.RunUntil(() => false, 0.5f);
		BossAndSpecialLevelButton dungeon = grid.Cast<Transform>().Single().GetComponents<BossAndSpecialLevelButton>().Single();
		Assert.Equal(TimeManager.Now.DayOfWeek, dungeon.stageDailyHolding.stageDaily.dayOfWeek);
		int energy = (int)fixture.ServerMember()["energy"];
		fixture.Server.Server.AdvanceClock(System.TimeSpan.FromDays(1));
		try
		{
			dungeon.ChooseStageLevel();
			string expired = DialogMessageUtil.GetCodeErrorMessage(StageDailyMethodStart.Code.EXPIRED_STAGE);
			Assert.True(GameFixture.RunUntil(() => GameFixture.LastDialog() != null && GameFixture.LastDialog().messageLabel.text.StartsWith(expired), 10f));
			Assert.Equal(energy, (int)fixture.ServerMember()["energy"]);
		}
		finally
		{
			fixture.Server.Server.AdvanceClock(-System.TimeSpan.FromDays(1));
		}
		Assert.Equal(GameManager.Scene.Home, Main.GameManager.onScene);
	}

	[Theory]
	[InlineData(RegionName.BossNest, 8)]
	[InlineData(RegionName.DiamondMine, 5)]
	[InlineData(RegionName.BarbelTower, 5)]
	[InlineData(RegionName.DailyDungeon, 5)]
	public void SpecialStagesStartFromHomeForTheirEnergy(RegionName region, int stageEnergy)
	{
		GameFixture.SignIn("challenger");
		int energy = (int)fixture.ServerMember()["energy"];
		Assert.True(StartSpecialStage(region));
		Assert.Equal(region, Main.GameManager.gameScence.stageChoose.regionName);
		Assert.Equal(energy - stageEnergy, (int)fixture.ServerMember()["energy"]);
	}
}
