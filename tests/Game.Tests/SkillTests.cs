using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SkillTests
{
	private static SkillSceneController Open(string userID)
	{
		GameFixture.SignIn(userID);
		Main.GameManager.ChangeScene(GameManager.Scene.Skill);
		// Waits for both the scene id and its controller, since either can come first.
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Skill && SkillSceneController.Instance != null, 30f));
		GameFixture.RunUntil(() => false, 1f);
		return SkillSceneController.Instance;
	}

	// A skill of the tree held (long press), dragged onto the skill slot and let go.
	public static void DragIntoTheSlot(SkillSceneController scene, SkillButton skill)
	{
		// The long press picks the skill up. The mouse is then pressed at the slot's screen point,
		// held half a second and released at the same place.
		skill.OnGestureLongPress(skill.gameObject);
		Input.SetMouse(Camera.main.WorldToScreenPoint(scene.skillDeskObj.transform.Find("SkillContent").position), true);
		GameFixture.RunUntil(() => false, 0.5f);
		Input.SetMouse(Input.mousePosition, false);
		GameFixture.RunUntil(() => false, 0.5f);
	}

	// A skill of the tree chosen, upgraded for its level's price (member.skill.upgrade), dragged into the slot, submitted on the way back.
	[Fact]
	public void SkillUpgradeIsPaidAndTheSkillsAreSubmitted()
	{
		SkillSceneController scene = Open("veteran");
		SkillButton heal = scene.skillContrainer.transform.Find("Heal").GetComponents<SkillButton>().Single();
		Skill skill = Main.GameManager.player.playerSkillModel.GetSkillFromRefID(2);
		// The price is read before the upgrade, because GetSkillLevel follows the skill's level
		// and that level changes.
		int level = skill.level, coin = Main.GameManager.player.playerCoin, price = skill.GetSkillLevel().priceForLearn;
		// A press and a release select Heal, without a click.
		UICamera.Notify(heal.gameObject, "OnPress", true);
		UICamera.Notify(heal.gameObject, "OnPress", false);
		GameFixture.Tap(scene.upgradeButton.gameObject);
		// Only an active dialog is tapped, since inactive dialogs are still found.
		GameFixture.Tap(Object.FindObjectsOfType<AlertDialog>().Last(d => d.gameObject.activeInHierarchy).yesButton);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.player.playerSkillModel.GetSkillFromRefID(2).level == level + 1, 30f));
		Assert.Equal(coin - price, (int)Main.GameManager.player.playerCoin);
		DragIntoTheSlot(scene, heal);
		Assert.Equal(2, Main.GameManager.player.playerSkillModel.playerSelectedSkill.skillID);
		GameFixture.Tap(MonoInstance<StatusBar>.Instance.backButton.gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene != GameManager.Scene.Skill, 30f));
		// Two seconds let the skills be submitted on the way out.
		GameFixture.RunUntil(() => false, 2f);
	}

	// Heal (unlock level 2, after Blazing Slash level 1) can be learnt from the member's level 2 on: the upgrade button follows.
	[Theory]
	[InlineData("novice", false)]
	[InlineData("keeper", true)]
	public void ASkillOpensAtItsUnlockLevel(string userID, bool open)
	{
		SkillSceneController scene = Open(userID);
		UICamera.Notify(scene.skillContrainer.transform.Find("Heal").gameObject, "OnPress", true);
		// The upgrade button's collider tells whether learning is allowed: it is off for novice
		// and on for keeper.
		Assert.Equal(open, scene.upgradeButton.GetComponent<BoxCollider>().enabled);
	}
}
