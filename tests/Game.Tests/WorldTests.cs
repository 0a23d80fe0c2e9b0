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

	// The world map (by Home's footer button) with a region opened by a tap on its map button, past the region's comic.
	public static LevelManage OpenRegion(string mapButton)
	{
		GameFixture.Tap(HomeSceneController.Instance.worldBtn);
		Assert.True(GameFixture.RunUntil(() => WorldManage.Instance != null && Main.GameManager.onScene == GameManager.Scene.World, 10f));
		// One second lets the map's region buttons appear.
		GameFixture.RunUntil(() => false, 1f);
		// GameObject.Find returns only active objects, so the region button must already be shown.
		GameFixture.Tap(GameObject.Find(mapButton));
		return Comic();
	}

	// The region's stage list, once its comic (when it plays) is tapped away.
	public static LevelManage Comic()
	{
		LevelManage levels = WorldManage.Instance.levelManage;
		// Inactive children are searched too, because the comic may sit under an inactive object.
		ComicLWF comic = levels.comicContainer.GetComponentsInChildren<ComicLWF>(true).FirstOrDefault();
		if (levels.comicContainer.activeInHierarchy && comic != null)
		{
			GameFixture.RunUntil(() => false, 2f);
			GameFixture.Tap(comic.label.gameObject);
		}
		// Waits until the stage list is shown and holds at least one button.
		Assert.True(GameFixture.RunUntil(() => levels.gameObject.activeInHierarchy && levels.levelGrid.transform.childCount > 0, 5f));
		return levels;
	}

	// A stage's button in the region's list (named after the stage) takes taps (its collider is on) once the stage before it is cleared.
	public static bool Open(LevelManage levels, int stageID)
	{
		// Find returns null for an unknown stage id, and this then throws. A button with no
		// BoxCollider counts as open, since All is true on none.
		return levels.levelGrid.transform.Find(stageID.ToString()).GetComponents<BoxCollider>().All(box => box.enabled);
	}

	// A tap on a stage's button and what it opens: Ready-to-play.
	public static void TapStage(LevelManage levels, int stageID)
	{
		GameFixture.Tap(levels.levelGrid.transform.Find(stageID.ToString()).gameObject);
		GameFixture.RunUntil(() => false, 0.5f);
	}

	// The region's (Forest's unless named) stage of that id through Ready-to-play and the friend panel (a friend helps once a day:
	// only when asked), all by taps; true when the battle opened.
	public static bool StartMapStage(int stageID, bool withFriend = false, string mapButton = "ForestStage")
	{
		TapStage(OpenRegion(mapButton), stageID);
		GameFixture.Tap(WorldManage.Instance.readyToPlayManage.startButton);
		// The friend list must be drawn and the play button's collider on before any friend or
		// play tap.
		Assert.True(GameFixture.RunUntil(HelperChoiceReady, 10f));
		if (withFriend)
		{
			// The first friend drawn is the one chosen.
			GameFixture.Tap(FriendController.Instance.grid.transform.GetChild(0).gameObject);
		}
		GameFixture.Tap(FriendController.Instance.playButton.gameObject);
		// False when no battle loads within ten seconds, as when the energy falls short.
		return Opened();
	}

	// The helper choice's friends drawn, then its play button on (its collider is off until the list is whole).
	public static bool HelperChoiceReady()
	{
		return FriendController.Instance != null && FriendController.Instance.grid.transform.childCount > 0 && FriendController.Instance.playButton.GetComponents<BoxCollider>().All(box => box.enabled);
	}

	// The battle scene, loaded.
	private static bool Opened()
	{
		return GameFixture.RunUntil(() => GamePlayController.Instance != null && GamePlayController.Instance.manageResult != null && !GamePlayController.Instance.isGameLoading, 10f);
	}

	// Home's boss or special panel opened by its hot-topic button (the special ones under their tab, tapped); its stages' list.
	public static Transform OpenSpecial(RegionName region)
	{
		HotTopicManager topics = HotTopicManager.Instance;
		// The boss nest has its own topic. The other regions share the special topic and are
		// reached through a tab.
		InboxTests.TapTopic(region == RegionName.BossNest ? "BossToppic" : "SpecialToppic");
		GameFixture.RunUntil(() => false, 1f);
		if (region != RegionName.BossNest)
		{
			// BarbelTower's tab is named BabelTower. Every other tab carries the region's enum
			// name.
			string tab = region == RegionName.BarbelTower ? "BabelTower" : region.ToString();
			GameFixture.Tap(topics.specialTabCtrl.tabPanel.transform.Find(tab).gameObject);
		}
		Transform grid = region == RegionName.BossNest ? topics.bossManage.bossGrid.transform : topics.specialManage.specialGrid.transform;
		Assert.True(GameFixture.RunUntil(() => grid.childCount > 0, 10f));
		return grid;
	}

	// A special stage from Home's boss or special panel, the first one the member can still play (of that stageSpecialID when
	// given), tapped; true when the battle opened.
	public static bool StartSpecialStage(RegionName region, int stageSpecialID = 0)
	{
		Transform grid = OpenSpecial(region);
		// Single throws when a grid child has no BossAndSpecialLevelButton, or more than one.
		BossAndSpecialLevelButton stage = grid.Cast<Transform>().Select(t => t.GetComponents<BossAndSpecialLevelButton>().Single())
			.First(b => b.isDailyStage ? !b.stageDailyHolding.isPlayed : b.stageHolding.remainRound > 0 && !b.isCleared && (stageSpecialID == 0 || b.stageHolding.stageSpecialID == stageSpecialID));
		GameFixture.Tap(stage.gameObject);
		return Opened();
	}

	[Fact]
	public void TheMapOpensTheRegionsAndStagesTheMemberHasReached()
	{
		GameFixture.SignIn("veteran");
		LevelManage levels = OpenRegion("ForestStage");
		// For the veteran the sand region is still closed while the forest is open.
		Assert.False(GameObject.Find("SandStage").GetComponents<BoxCollider>().Single().enabled);
		Assert.True(GameObject.Find("ForestStage").GetComponents<BoxCollider>().Single().enabled);
		Assert.Equal("FOREST", levels.stageName.text);
		// Buttons are named after their stage: Forest 1 is open to all, Forest 3 waits for Forest 2.
		Assert.True(Open(levels, 1));
		Assert.False(Open(levels, 3));
		// Forest 1 costs 3 energy, as taken when it starts.
		Assert.Equal("3", GameObjectUtil.Instance.FindChildGameObject(levels.levelGrid.transform.Find("1").gameObject, "EnergyNumber").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ReadyToPlayStartsTheStageWithTheChosenFriendForItsEnergy()
	{
		GameFixture.SignIn("hero");
		int energy = (int)fixture.ServerMember()["energy"];
		Assert.True(StartMapStage(1, true));
		Assert.Equal(1, (int)((StageGeneral)Main.GameManager.gameScence.stageChoose).id);
		Assert.NotNull(GamePlayController.Instance.playerAttribute.friend);
		// Starting Forest 1 takes its 3 energy.
		Assert.Equal(energy - 3, (int)fixture.ServerMember()["energy"]);
	}

	// Its inventory button leads to the Inventory scene; back from there, the world opens on the same stage's panel.
	[Fact]
	public void ReadyToPlayOpensAgainAfterTheEquipmentIsEdited()
	{
		GameFixture.SignIn("veteran");
		TapStage(OpenRegion("ForestStage"), 1);
		GameFixture.Tap(WorldManage.Instance.readyToPlayManage.inventoryButton);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Inventory, 10f));
		GameFixture.RunUntil(() => false, 1f);
		GameFixture.Tap(MonoInstance<StatusBar>.Instance.backButton.gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.World, 10f));
		GameFixture.RunUntil(() => false, 1f);
		Assert.True(WorldManage.Instance.readyToPlayManage.gameObject.activeInHierarchy);
		Assert.Equal(1, (int)Main.GameManager.stageForReady.id);
	}

	[Fact]
	public void TooLittleEnergyIsRefusedBeforeTheServerIsAsked()
	{
		GameFixture.SignIn("tired");
		int energy = (int)fixture.ServerMember()["energy"];
		Assert.False(StartMapStage(1));
		// With too little energy the flow stops in the Friends scene. Server energy can only have
		// stayed or grown.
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
		// Signing in again between starts brings the member back. After two starts the boss has no
		// rounds left.
		GameFixture.SignIn("refresher");
		Assert.True(StartSpecialStage(RegionName.BossNest));
		GameFixture.SignIn("refresher");
		Transform grid = OpenSpecial(RegionName.BossNest);
		BossAndSpecialLevelButton boss = grid.GetChild(0).GetComponents<BossAndSpecialLevelButton>().Single();
		Assert.Equal(0, boss.stageHolding.remainRound);
		GameObject refresh = boss.transform.Find("RefeshButton").gameObject;
		Assert.True(refresh.activeSelf);
		GameFixture.Tap(refresh);
		GameFixture.Tap(GameFixture.LastDialog().yesButton);
		// The refresh gives two rounds for 10 diamonds.
		Assert.True(GameFixture.RunUntil(() => boss.stageHolding.remainRound == 2, 10f));
		Assert.Equal(diamond - 10, (int)fixture.ServerMember()["diamond"]);
		Assert.False(refresh.activeSelf);
	}

	// Only the day's dungeon is listed; past midnight, yesterday's (still on the list) is refused with 301 EXPIRED_STAGE: no battle, no energy taken.
	[Fact]
	public void APastDaysDailyDungeonIsRefused()
	{
		GameFixture.SignIn("novice");
		Transform grid = OpenSpecial(RegionName.DailyDungeon);
		// Half a second lets the day's dungeon settle into the list.
		GameFixture.RunUntil(() => false, 0.5f);
		BossAndSpecialLevelButton dungeon = grid.Cast<Transform>().Single().GetComponents<BossAndSpecialLevelButton>().Single();
		Assert.Equal(TimeManager.Now.DayOfWeek, dungeon.stageDailyHolding.stageDaily.dayOfWeek);
		int energy = (int)fixture.ServerMember()["energy"];
		// The server's clock moves a day ahead while the client still lists yesterday's dungeon.
		// It is always moved back, so later tests see the real day.
		fixture.Server.Server.AdvanceClock(System.TimeSpan.FromDays(1));
		try
		{
			GameFixture.Tap(dungeon.gameObject);
			string expired = DialogMessageUtil.GetCodeErrorMessage(StageDailyMethodStart.Code.EXPIRED_STAGE);
			// The dialog's message begins with the text for EXPIRED_STAGE.
			Assert.True(GameFixture.RunUntil(() => GameFixture.LastDialog() != null && GameFixture.LastDialog().messageLabel.text.StartsWith(expired), 10f));
			Assert.Equal(energy, (int)fixture.ServerMember()["energy"]);
		}
		finally
		{
			fixture.Server.Server.AdvanceClock(-System.TimeSpan.FromDays(1));
		}
		// After the refusal the game is back on Home.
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
