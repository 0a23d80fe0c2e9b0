/*
 * Tests the status scene and status bar against the signed-in member's model. Labels must match
 * PlayerStatusCalculation, each purchase grid must appear only after its plus button and close on
 * back, and deck changes must shift the computed HP and attack.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StatusTests
{
	/// <summary>
	/// Reads the text of a private UILabel field of the information panel by reflection, so the
	/// test compares what is actually displayed.
	/// </summary>
	private static string Label(PlayerInformationController info, string field)
	{
		return ((UILabel)typeof(PlayerInformationController).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(info)).text;
	}

	// The member's stats as PlayerStatusCalculation sums them; the training button opens Training.
	[Fact]
	public void StatusShowsTheStatsAndLeadsToTraining()
	{
		GameFixture.SignIn("veteran");
		Main.GameManager.ChangeScene(GameManager.Scene.Status);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Status && StatusManage.Instance != null, 30f));
		GameFixture.RunUntil(() => false, 1f);
		PlayerStatusCalculation status = Main.GameManager.playerStatusCalculation;
		// Both sides go through ToCurrency, so the check holds whatever formatting it applies.
		Assert.Equal(status.GetMaxHP().ToCurrency(), Label(StatusManage.Instance.playerInformation, "playerHp"));
		Assert.Equal(status.GetAttack().ToCurrency(), Label(StatusManage.Instance.playerInformation, "playerAtk"));
		Assert.Equal("LV." + Main.GameManager.player.level, Label(StatusManage.Instance.playerInformation, "playerLv"));
		GameFixture.Tap(StatusManage.Instance.trainingButton);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Training && TrainingSceneController.Instance != null, 30f));
	}

	// The status bar's "+" opens its purchase panel, the only place its grid shows, and back closes it; a no-diamond dialog's Yes opens the diamond panel.
	[Fact]
	public void ThePlusButtonsOpenTheirPurchasePanels()
	{
		GameFixture.SignIn("veteran");
		StatusBar bar = MonoInstance<StatusBar>.Instance;
		// Each pair starts closed, so back must hide one grid before the next plus is tapped.
		foreach ((UIButton plus, GameObject grid) in new[] { (bar.addCoinButton, bar.coinGrid), (bar.addDiamondButton, bar.diamondGrid), (bar.addEnergyButton, bar.energyGrid) })
		{
			Assert.False(grid.activeInHierarchy);
			GameFixture.Tap(plus.gameObject);
			Assert.True(grid.activeInHierarchy);
			GameFixture.Tap(bar.purchaseBackButton.gameObject);
			Assert.False(grid.activeInHierarchy);
		}
		PurchaseAlertDialog.Show(AlertDialog.DialogType.NoDiamond, new System.Collections.Generic.List<object> { 10, 0 });
		// LastDialog picks the dialog just shown; its Yes must open the diamond grid within two
		// seconds.
		GameFixture.Tap(GameFixture.LastDialog().yesButton);
		Assert.True(GameFixture.RunUntil(() => bar.diamondGrid.activeInHierarchy, 2f));
	}

	// The selected deck's guardians add their level's stats: the veteran's three (hp 50 + 55 + 80, atk 10 + 9 + 12) against an empty deck.
	[Fact]
	public void SelectedDeckGuardiansAddTheirStats()
	{
		GameFixture.SignIn("veteran");
		PlayerGuardians guardians = Main.GameManager.player.guardians;
		PlayerStatusCalculation status = Main.GameManager.playerStatusCalculation;
		int selected = guardians.selectedGuardianDeck.deckIndex;
		// Deck 0 holds the veteran's three guardians and deck 2 none; stats are read after each
		// switch because both getters follow the selected deck.
		guardians.SetPlayerSelectedGuardianDeckByIndex(0);
		int hp = status.GetMaxHP(), atk = status.GetAttack();
		guardians.SetPlayerSelectedGuardianDeckByIndex(2);
		int emptyHp = status.GetMaxHP(), emptyAtk = status.GetAttack();
		// Restored before asserting, so a failing assertion does not leave deck 2 selected.
		guardians.SetPlayerSelectedGuardianDeckByIndex(selected);
		Assert.Equal(185, hp - emptyHp);
		Assert.Equal(31, atk - emptyAtk);
	}
}
