using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class GuardianTests
{
	/// <summary>
	/// Signs in, selects deck 0 so that Slot(scene, 0, …) addresses the deck being edited, and
	/// waits up to 30 s for the scene and its instance.
	/// </summary>
	public static GuardianSceneController Open(string userID = "veteran")
	{
		GameFixture.SignIn(userID);
		// The tests read and edit deck 0 and expect it to be the deck shown when the scene opens.
		Main.GameManager.player.guardians.SetPlayerSelectedGuardianDeckByIndex(0);
		Main.GameManager.ChangeScene(GameManager.Scene.Guardians);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Guardians && GuardianSceneController.Instance != null, 30f));
		// A predicate that never holds only lets the game run for the given time. Here that is one
		// second, so the grids are built before a test touches them.
		GameFixture.RunUntil(() => false, 1f);
		return GuardianSceneController.Instance;
	}

	private static Desk Slot(GuardianSceneController scene, int deck, int slot)
	{
		// Single() throws if a slot holds no Desk or more than one.
		return scene.guardianDeskController.deskGrid.GetChild(deck).GetComponent<UIGrid>().GetChild(slot).GetComponents<Desk>().Single();
	}

	private static string Names(System.Collections.Generic.IEnumerable<Guardians> guardians)
	{
		// Empty slots print as "-". For example, "Flame Cub,Rock Golem,-" means the third slot is
		// empty.
		return string.Join(",", guardians.Select(g => g == null ? "-" : g.name));
	}

	// The list drawn, a guardian taken out of the deck (double tap) and dragged back in, the HP it brings shown on the way, the deck submitted on the way back.
	[Fact]
	public void DeckChangesAreSubmittedOnTheWayBack()
	{
		GuardianSceneController scene = Open();
		GameObjectUtil util = MonoSingleton<GameObjectUtil>.Instance;
		UILabel counter = util.FindChildGameObject(util.FindChildGameObject(scene.guardiansInformation.gameObject, "CounterThumb"), "CounterLabel").GetComponent<UILabel>();
		// The denominator is the size of the master data's guardian list.
		Assert.Equal("3/" + Main.GuardianManager.modelContainer.guardiansList.Count, counter.text);
		Guardians tide = Slot(scene, 0, 1).GetguardianBean;
		// Double tap takes the guardian out of slot 1. The ones after it move up, so the empty
		// slot is the last one.
		UICamera.Notify(Slot(scene, 0, 1).gameObject, "OnDoubleClick", null);
		Assert.Equal("Flame Cub,Rock Golem,-", Names(Main.GameManager.player.guardians.guardiansDeckList[0].guardiansList));
		// Gives the thumb list time to redraw before the removed guardian's thumb is searched.
		GameFixture.RunUntil(() => false, 0.2f);
		GameObject thumb = scene.guardianThumbGridPanel.GetComponentsInChildren<PetThumbnailProproties>(true).First(t => t.petProperties.refID == tide.refID).gameObject;
		// The pointer is placed over slot 2, now empty, before the press, so the hold reads the
		// slot under it from the start.
		Input.SetMouse(Camera.main.WorldToScreenPoint(Slot(scene, 0, 2).transform.position), true);
		UIEventListener.Get(thumb).onPress(thumb, true);
		GameFixture.RunUntil(() => false, 0.5f);
		Assert.Equal("+55", scene.guardianHold.hpDifferentLabel.text); // over the empty slot: all of Tide Pup's HP is gained
		// The drag must not bring up a second scene controller.
		Assert.Single(Object.FindObjectsOfType<GuardianSceneController>());
		// The button is released and one 1/30 s frame is stepped before the release event, so the
		// drop is read with the button up.
		Input.SetMouse(Input.mousePosition, false);
		EngineHost.Step(1f / 30f);
		UIEventListener.Get(thumb).onPress(thumb, false);
		Assert.Equal("Flame Cub,Rock Golem,Tide Pup", Names(Main.GameManager.player.guardians.guardiansDeckList[0].guardiansList));
		// Leaving submits the deck. The assertion below checks the order stayed the same after the
		// scene changed.
		GameFixture.Tap(MonoInstance<StatusBar>.Instance.backButton.gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene != GameManager.Scene.Guardians, 30f));
		GameFixture.RunUntil(() => false, 2f);
		Assert.Equal("Flame Cub,Rock Golem,Tide Pup", Names(Main.GameManager.player.guardians.guardiansDeckList[0].guardiansList));
	}

	// The arrows go round the five decks both ways; a thumb double-tapped puts its guardian into the fifth deck, which is the
	// selected one after the submit.
	[Fact]
	public void ArrowsGoRoundTheFiveDecksAndTheShownOneIsSubmitted()
	{
		GuardianSceneController scene = Open();
		GuardianDeskController desks = scene.guardianDeskController;
		// Each tap waits 1 s for the slide. Right from 4 wraps to 0, and left from 0 wraps to 4.
		foreach (var (arrow, deck) in new[] { (desks.rightArrow, 1), (desks.rightArrow, 2), (desks.rightArrow, 3), (desks.rightArrow, 4), (desks.rightArrow, 0), (desks.leftArrow, 4) })
		{
			GameFixture.Tap(arrow);
			GameFixture.RunUntil(() => false, 1f);
			Assert.Equal(deck, desks.GetCurrentDeskIndex());
			// The label is 1-based, so index 4 reads "…5/5".
			Assert.Equal(Localization.Get("guardian_party") + (deck + 1) + "/5", desks.deskState.text);
		}
		GameObject thumb = scene.guardianThumbGridPanel.GetComponentsInChildren<PetThumbnailProproties>(true).First(t => t.petProperties.name == "Tide Pup").gameObject;
		// The shown deck is empty, so the double-tapped guardian lands in its first slot.
		UICamera.Notify(thumb, "OnDoubleClick", null);
		GameFixture.Tap(MonoInstance<StatusBar>.Instance.backButton.gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene != GameManager.Scene.Guardians, 30f));
		GameFixture.RunUntil(() => false, 2f);
		// The deck shown when leaving becomes the selected one, replacing deck 0 chosen in Open.
		Assert.Equal(4, Main.GameManager.player.guardians.selectedGuardianDeck.deckIndex);
		Assert.Equal("Tide Pup,-,-", Names(Main.GameManager.player.guardians.guardiansDeckList[4].guardiansList));
	}

	// A locked slot tapped: the unlock panel with the second slot's prices; paid in coin (member.guardians.slot.unlock); the third needs level 20.
	[Fact]
	public void SlotUnlockIsPaidAndTheNextNeedsItsLevel()
	{
		GuardianSceneController scene = Open("keeper");
		UnlockWayCondition panel = scene.guardianDeskController.unlockWayPanel;
		int coin = Main.GameManager.player.playerCoin;
		GameFixture.Tap(Slot(scene, 0, 1).gameObject);
		Assert.True(panel.visible);
		Assert.Equal(PGConstants.SECOND_GUARDIAN_SLOT_UNLOCK_COIN_PRICE, panel.coinPrices);
		// Lets the panel settle before its coin button is tapped.
		GameFixture.RunUntil(() => false, 0.5f);
		GameFixture.Tap(panel.coinButton);
		// The unlock waits on the server's answer, for up to 30 s.
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.player.guardians.guardianSlots[1].isUnlock, 30f));
		Assert.Equal(coin - PGConstants.SECOND_GUARDIAN_SLOT_UNLOCK_COIN_PRICE, (int)Main.GameManager.player.playerCoin);
		GameFixture.Tap(Slot(scene, 0, 2).gameObject);
		GameFixture.RunUntil(() => false, 0.5f);
		// The third slot, below its level, shows an alert instead of the unlock panel. The last
		// active AlertDialog is taken as the newest one.
		Assert.False(panel.visible);
		Assert.Equal(Localization.Get("dialog_guardian_expand_no_lv_title"), Object.FindObjectsOfType<AlertDialog>().Last(d => d.gameObject.activeInHierarchy).titleLabel.text);
	}

	// A thumb tapped: the guardian's information, its level's stats beside the hero's sums.
	[Fact]
	public void ThumbShowsTheGuardiansInformation()
	{
		GuardianSceneController scene = Open();
		// Thumb 0 is tapped after thumb 1, so the panel must switch from thumb 1's guardian to
		// thumb 0's rather than keep the first one drawn.
		GameObject golem = scene.guardianThumbGridPanel.GetGuardianAnyThumb(0);
		GameFixture.Tap(scene.guardianThumbGridPanel.GetGuardianAnyThumb(1));
		GameFixture.Tap(golem);
		GameObject nameBar = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(scene.guardiansInformation.gameObject, "GuardianInformation"), "NameBar");
		Assert.Equal("Rock Golem", MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(nameBar, "Name").GetComponent<UILabel>().text);
		// Rock Golem's HP at its level.
		Assert.Equal("80", scene.guardiansInformation.hpPet.text);
		Assert.Equal(Main.GameManager.playerStatusCalculation.GetMaxHP().ToCurrency(), scene.guardiansInformation.hpHero.text);
	}

	// The sort button goes round element, star, default (SortGuardianBy…Helper): the member's own guardians' order
	// (the list also holds every other guardian of the master data, not owned: by star and by default after the own ones).
	[Theory]
	[InlineData(1, "Flame Cub,Rock Golem,Tide Pup", false)]
	[InlineData(2, "Rock Golem,Flame Cub,Tide Pup", true)]
	[InlineData(3, "Rock Golem,Flame Cub,Tide Pup", true)]
	public void SortButtonOrdersTheList(int taps, string order, bool ownedFirst)
	{
		GuardianSceneController scene = Open();
		GameObject sort = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(scene.guardiansInformation.gameObject, "SortBtn");
		for (int i = 0; i < taps; i++)
		{
			// Each tap waits until the grid has finished drawing, for up to 10 s.
			Assert.True(GameFixture.RunUntil(() => !scene.guardianThumbGridPanel.IsRenderingThumb(), 10f));
			GameFixture.Tap(sort);
		}
		// level > 0 keeps only the member's own guardians out of the full list.
		Assert.Equal(order, Names(Main.GameManager.player.guardians.guardiansList.Where(g => g.level > 0)));
		// Only the star and default orders put the owned guardians at the head of the whole list.
		if (ownedFirst)
		{
			Assert.Equal(order, Names(Main.GameManager.player.guardians.guardiansList.Take(3)));
		}
	}
}
