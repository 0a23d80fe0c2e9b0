/*
 * Drives a first sign-in by a member with no character through the creation scene: gender, hair,
 * eye and mouth picks, two refused names, then an accepted one that leads Home. Each tap is an
 * NGUI OnClick followed by a second of frames. The test checks the creation controller's picks
 * along the way and the Player's fields at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class FirstRunTests
{
	private static void Tap(Component button)
	{
		UICamera.Notify(button.gameObject, "OnClick", null);
		// The condition never holds, so this only runs one second of frames and lets the tap's
		// effects settle.
		GameFixture.RunUntil(() => false, 1f);
	}

	[Fact]
	public void AMemberWithoutACharacterMakesOneAndGoesHome()
	{
		GameFixture.SignOut();
		// Signing out first makes LogIn start from the Login scene; a member without a character
		// stops at CreateNew rather than Home.
		Assert.Equal(GameManager.Scene.CreateNew, GameFixture.LogIn("unnamed"));
		CreaterCtrl creater = CreaterCtrl.Instance;
		GameFixture.RunUntil(() => false, 2f);
		Tap(creater.femaleButton);
		Assert.Equal(Gender.Female, Main.GameManager.player.gender);
		StyleObject[] hairs = creater.hairScrollView.uiGrid.GetComponentsInChildren<StyleObject>();
		Assert.Equal(new[] { "Spiky", "Princess", "Ponytail" }, hairs.Select(h => h.name));
		// Index 2 is Ponytail by the order asserted just above.
		Tap(hairs[2]);
		Assert.Equal("Ponytail", creater.createFemale.hair);
		Tap(creater.eyeButton);
		Tap(creater.eyeScrollView.uiGrid.GetComponentsInChildren<StyleObject>().First(eye => eye.name == "Sharp"));
		Tap(creater.mouthButton);
		Tap(creater.mouthScrollView.uiGrid.GetComponentsInChildren<StyleObject>().First(mouth => mouth.name == "Pout"));
		UIInput name = Object.FindObjectOfType<NameInput>().input;
		AcceptCreateButton accept = Object.FindObjectOfType<AcceptCreateButton>();
		// Both names get the same refusal message and leave the character uncreated; the loop's
		// value is set straight on the UIInput before each tap.
		foreach (string refused in new[] { "", "theadmin" })
		{
			name.value = refused;
			Tap(accept);
			Assert.Equal("This name cannot be used.", GameFixture.LastDialog().messageLabel.text);
			Assert.False(Main.GameManager.player.isCreatedCharacter);
		}
		name.value = "Neo";
		Tap(accept);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Home, 10f));
		Player player = Main.GameManager.player;
		Assert.True(player.isCreatedCharacter);
		Assert.Equal("Neo Ponytail Sharp Pout Female", $"{player.name} {player.hair} {player.eye} {player.mouth} {player.gender}");
	}
}
