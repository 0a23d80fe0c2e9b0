using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class TutorialTests
{
	// Plays the tutorial as a player: taps the NPC's talk on, the pointer's hand where it points and the comic once it says to go on, until done.
	private static bool FollowTutorial(System.Func<bool> done, float maxSeconds)
	{
		return GameFixture.RunUntil(() =>
		{
			NpcController npc = Object.FindObjectsOfType<NpcController>().FirstOrDefault(n => n.gameObject.activeInHierarchy);
			TutorialPointer pointer = Object.FindObjectsOfType<TutorialPointer>().FirstOrDefault(p => p.visible && p.hand.activeInHierarchy);
			ComicLWF comic = Object.FindObjectsOfType<ComicLWF>().FirstOrDefault();
			if (npc != null && UIEventListener.Get(npc.nextBtn).onClick != null) GameFixture.Tap(npc.nextBtn);
			else if (DragsTheTutorialGems()) { }
			else if (pointer != null && (Main.GameManager.onScene != GameManager.Scene.Game || GamePlayController.Instance.ReadyToGuardiansSkill() || GamePlayController.Instance.onGemble)) GameFixture.Tap(pointer.hand);
			else if (comic != null && comic.label.text != "") GameFixture.Tap(comic.label.gameObject);
			return done();
		}, maxSeconds);
	}

	// In the first battle, on the player's turn: the scripted path's first gem taken and led over the rest, as the pointer shows.
	private static bool DragsTheTutorialGems()
	{
		GamePlayController battle = Main.GameManager.onScene == GameManager.Scene.Game ? GamePlayController.Instance : null;
		GamePlayTutorialPlugin plugin = battle != null && battle.isTutorial ? battle.tutorialPlugin : null;
		if (plugin == null || plugin.beans == null || plugin.isOnStudyProcess || !plugin.isGemNotComplete) return false;
		GemObject gem = battle.arrayGem[plugin.beans.sequnceList[0].row, plugin.beans.sequnceList[0].column];
		if (!battle.ReadyToTouch(gem)) return false;
		battle.OnTouchGem(gem);
		foreach (GemVector step in plugin.beans.sequnceList.Skip(1)) gem.OnTriggerEnter(battle.arrayGem[step.row, step.column].GetComponent<BoxCollider>());
		battle.OnMouseUp();
		return true;
	}

	[Fact]
	public void ANewMemberFightsTheFirstBattleWithTheFathersPartyUpToTheBonusMonstersGamble()
	{
		GameFixture.SignOut();
		Assert.Equal(GameManager.Scene.Game, GameFixture.LogIn("newbie-tutor"));
		GamePlayController battle = GamePlayController.Instance;
		Assert.True(battle.isTutorial);
		Assert.Equal(new[] { 47, 45, 48 }, battle.playerAttribute.guardianListOnGamePlay.Select(g => (int)g.refID));
		// Past his skill and the guardians' calls, the scripted move matches the bonus monster's cells: the gamble opens and spins.
		Assert.True(FollowTutorial(() => Main.TutorialManager.GetCurrentTutorialSequenceKey() == "GamePlay_28", 60f));
		Assert.True(battle.onGemble);
		Assert.Equal(battle.manageEnemy.MAX_ENEMY, battle.manageEnemy.wave);
	}

	[Fact]
	public void TheWorldMapAndFriendSequencesLeadToTheTutorialsCompletion()
	{
		GameFixture.SignIn("apprentice");
		Assert.False(Main.GameManager.player.isTutorialComplete);
		Assert.Equal(GameManager.Scene.World, Main.TutorialManager.NextSequenceScene());
		Main.GameManager.ChangeScene(GameManager.Scene.World);
		Assert.True(FollowTutorial(() => Main.GameManager.player.isTutorialComplete, 60f));
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Game, 10f));
		Assert.Equal(1, (int)Main.GameManager.stageForReady.id);
	}
}
