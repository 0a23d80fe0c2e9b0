using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class TutorialTests
{
	readonly GameFixture fixture;

	public TutorialTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	// Plays the tutorial as a player, a move at a time: taps the NPC's talk on, closes the news, accepts dialogs, makes the moves the
	// steps ask for (below), taps the pointer's hand where it points and the comic once it says to go on, until done.
	private static bool FollowTutorial(System.Func<bool> done, float maxSeconds)
	{
		float nextTap = 0f;
		return GameFixture.RunUntil(() =>
		{
			// One action per 0.3 seconds of game time. Between actions only done is checked, so a
			// screen has time to react before the next tap.
			if (Time.time < nextTap) return done();
			nextTap = Time.time + 0.3f;
			NpcController npc = Object.FindObjectsOfType<NpcController>().FirstOrDefault(n => n.gameObject.activeInHierarchy);
			TutorialPointer pointer = Object.FindObjectsOfType<TutorialPointer>().FirstOrDefault(p => p.visible && p.hand.activeInHierarchy);
			ComicLWF comic = Object.FindObjectsOfType<ComicLWF>().FirstOrDefault();
			// The accept button has several spellings across the screens, and all of them are
			// taken.
			UIEventListener accept = Object.FindObjectsOfType<UIEventListener>().FirstOrDefault(l => new[] { "AcceptButton", "AccepBtn", "aceptBtn", "confirmBtn" }.Contains(l.name) && l.gameObject.activeInHierarchy && l.onClick != null);
			// The last active Yes or confirm button that has a click handler.
			GameObject yes = Object.FindObjectsOfType<AlertDialog>().SelectMany(d => new[] { d.yesButton, d.confirmButton }).LastOrDefault(b => b.activeInHierarchy && UIEventListener.Get(b).onClick != null);
			NewsPopupController news = Object.FindObjectsOfType<NewsPopupController>().FirstOrDefault(n => n.popup.activeInHierarchy && UIEventListener.Get(n.closeButton).onClick != null);
			// One action per pass, in priority order: NPC talk, news, accept, dialogs, scripted
			// moves, the pointer's hand, then the comic.
			if (npc != null && UIEventListener.Get(npc.nextBtn).onClick != null) GameFixture.Tap(npc.nextBtn);
			else if (news != null) GameFixture.Tap(news.closeButton);
			else if (accept != null) GameFixture.Tap(accept.gameObject);
			else if (yes != null) GameFixture.Tap(yes);
			else if (DragsTheTutorialGems() || MakesTheCharacter() || DropsTheGuardian() || FillsTheFusionSlot() || DragsTheSkill()) { }
			else if (pointer != null && (Main.GameManager.onScene != GameManager.Scene.Game || GamePlayController.Instance.ReadyToGuardiansSkill() || GamePlayController.Instance.onGemble)) GameFixture.Tap(pointer.hand);
			else if (comic != null && comic.label.text != "") GameFixture.Tap(comic.label.gameObject);
			return done();
		}, maxSeconds);
	}

	// After the first battle: a name typed and the character accepted, as the player does when the NPC is done.
	private static bool MakesTheCharacter()
	{
		// This acts only at CreateCharacter_2 with the creator open and no character yet.
		// Returning false lets the next move be tried.
		if (Main.TutorialManager.GetCurrentTutorialSequenceKey() != "CreateCharacter_2" || CreaterCtrl.Instance == null || Main.GameManager.player.isCreatedCharacter) return false;
		Object.FindObjectOfType<NameInput>().input.value = "Tutee";
		CreaterCtrl.Instance.AcceptCustomize();
		return true;
	}

	// In the guardians' scene: the pointed thumb double-tapped, as the pointer shows, which puts its guardian into the empty deck.
	private static bool DropsTheGuardian()
	{
		if (Main.TutorialManager.GetCurrentTutorialSequenceKey() != "Guardian_4" || GuardianSceneController.Instance == null) return false;
		UICamera.Notify(GuardianSceneController.Instance.guardianThumbGridPanel.GetGuardianAnyThumb(0), "OnDoubleClick", null);
		return true;
	}

	// In the fusion tab: the item the pointer leads to its slot (the sword, the item it requires, a material) put there with a double tap.
	private static bool FillsTheFusionSlot()
	{
		string key = Main.TutorialManager.GetCurrentTutorialSequenceKey();
		if (key != "Inventory_9" && key != "Inventory_12" && key != "Inventory_15" || RevolutionInventoryController.Instance == null) return false;
		(InventoryType type, int refID) item = key == "Inventory_9" ? (InventoryType.Equipment, 3) : key == "Inventory_12" ? (InventoryType.Equipment, 999) : (InventoryType.Garbage, 1);
		GameObject thumb = RevolutionInventoryController.Instance.fusionTabController.GetGameObjectFromGridByItemRefID(item.type, item.refID);
		thumb.GetComponent<FusionDragDropThumb>().OnGestureDoubleTap(thumb);
		return true;
	}

	// In the skill tree: the skill the pointer leads held and dragged onto the skill slot, then let go.
	private static bool DragsTheSkill()
	{
		// Skipped while the left button is down, so a new drag is not started on top of one
		// already held.
		if (Main.TutorialManager.GetCurrentTutorialSequenceKey() != "Skill_5" || SkillSceneController.Instance == null || Input.GetMouseButton(0)) return false;
		SkillSceneController scene = SkillSceneController.Instance;
		SkillTests.DragIntoTheSlot(scene, scene.skillContrainer.transform.Find("BlazingSlash").GetComponent<SkillButton>());
		return true;
	}

	// In the first battle, on the player's turn: the scripted path's first gem taken and led over the rest, as the pointer shows.
	private static bool DragsTheTutorialGems()
	{
		GamePlayController battle = Main.GameManager.onScene == GameManager.Scene.Game ? GamePlayController.Instance : null;
		GamePlayTutorialPlugin plugin = battle != null && battle.isTutorial ? battle.tutorialPlugin : null;
		// Acts only while the scripted gem path is still pending and no study step is running.
		if (plugin == null || plugin.beans == null || plugin.isOnStudyProcess || !plugin.isGemNotComplete) return false;
		GemObject gem = battle.arrayGem[plugin.beans.sequnceList[0].row, plugin.beans.sequnceList[0].column];
		// When the first gem cannot be touched yet, this returns false and the pass moves on.
		if (!battle.ReadyToTouch(gem)) return false;
		battle.OnTouchGem(gem);
		// Each later gem of the path is entered through its collider, and the mouse-up ends the
		// path.
		foreach (GemVector step in plugin.beans.sequnceList.Skip(1)) gem.OnTriggerEnter(battle.arrayGem[step.row, step.column].GetComponent<BoxCollider>());
		battle.OnMouseUp();
		return true;
	}

	// From the first battle (the father's party, the scripted boards, the bonus monster's buff) through the character, the gacha,
	// the deck, the newbie sword (equipped, fused), the sale, the skill, the training, the world map and the friends, to
	// member.tutorial.complete and the first stage.
	[Fact]
	public void ANewMemberIsLedFromTheFirstBattleToTheTutorialsCompletion()
	{
		GameFixture.SignOut();
		Assert.Equal(GameManager.Scene.Game, GameFixture.LogIn("newbie-tutor"));
		GamePlayController battle = GamePlayController.Instance;
		Assert.True(battle.isTutorial);
		// The tutorial battle's party is refIDs 47, 45 and 48.
		Assert.Equal(new[] { 47, 45, 48 }, battle.playerAttribute.guardianListOnGamePlay.Select(g => (int)g.refID));
		Assert.True(FollowTutorial(() => Main.GameManager.player.isTutorialComplete, 300f));
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Game, 10f));
		Assert.Equal(1, (int)Main.GameManager.stageForReady.id);
		var member = fixture.ServerMember();
		Assert.True((bool)member["isTutorialComplete"]);
		Assert.Contains(member["guardians"], g => (int)g["refID"] == 2 && (int)g["level"] > 0);
		Assert.NotEqual(0, (int)member["guardianDecks"][0][0]);
		// The weapon equipped is refID 3 at level 2.
		Assert.Equal("3/2", member["equipped"]["weapon"]["refID"] + "/" + member["equipped"]["weapon"]["level"]);
		// Item 999 is used up in the fusion, so none is left.
		Assert.DoesNotContain(member["inventory"], i => (int)i["refID"] == 999);
		Assert.Equal(2, (int)member["skills"].First(k => (int)k["refID"] == 1)["level"]);
	}
}
