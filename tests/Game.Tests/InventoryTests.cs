/*
 * Tests the Inventory scene's equip, fusion, sell and item popup flows as the merchant account.
 * Open signs in and changes scene. It then waits until the controller exists and runs one more
 * second so the grids fill. Each test drives the controller's tabs and compares the server member
 * with the local player. Thumb finds a fusion thumb by inventory type and master ID, and adds a
 * level match only for equipment. DoubleTap sends the double click these tests use to choose items
 * for fusion.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class InventoryTests
{
	readonly GameFixture fixture;

	public InventoryTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	// The Inventory scene opened from Home.
	static RevolutionInventoryController Open(string userID)
	{
		GameFixture.SignIn(userID);
		Main.GameManager.ChangeScene(GameManager.Scene.Inventory);
		Assert.True(GameFixture.RunUntil(() => RevolutionInventoryController.Instance != null, 10f));
		GameFixture.RunUntil(() => false, 1f);
		return RevolutionInventoryController.Instance;
	}

	// The fusion tab's thumb of an item: an equipment by its master ID and level, or a material.
	static FusionThumb Thumb(RevolutionInventoryController c, InventoryType type, int refID, int level = 1)
	{
		// First throws when nothing matches. Garbage with refID 2 ignores level, while Equipment
		// with refID 1 must also be at level, 1 by default.
		return c.fusionTabController.gridd.GetComponentsInChildren<FusionThumb>().First(t => t.item.inventoryType == type && t.item.refId == refID
			&& (type != InventoryType.Equipment || ((EquipmentInventory)t.item).level == level));
	}

	static void DoubleTap(FusionThumb thumb)
	{
		// The message goes through UICamera.Notify with no argument and the game is not run
		// afterwards.
		UICamera.Notify(thumb.gameObject, "OnDoubleClick", null);
	}

	[Fact]
	public void TheChosenWeaponIsEquippedWhenLeaving()
	{
		var c = Open("merchant");
		var thumbs = c.equipmentTabController.gridd.GetComponentsInChildren<RevolutionEquipmentThumb>();
		// Before any tap, exactly one thumb shows the equipped sprite, and it belongs to the
		// player's current weapon.
		Assert.Equal(Main.GameManager.player.weapon.id, thumbs.Single(t => t.equipedSprite.gameObject.activeSelf).equipment.id);
		var other = thumbs.First(t => t.equipment.id != Main.GameManager.player.weapon.id);
		// Two taps on the other weapon move the equipped mark to it.
		GameFixture.Tap(other.gameObject);
		GameFixture.Tap(other.gameObject);
		Assert.Same(other, thumbs.Single(t => t.equipedSprite.gameObject.activeSelf));
		// The choice reaches the server when the scene is left, so both server and player are
		// checked only once Home is back.
		GameFixture.Tap(MonoInstance<StatusBar>.Instance.backButton.gameObject);
		Assert.True(GameFixture.RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Home, 10f));
		Assert.Equal(other.equipment.id, (int)fixture.ServerMember()["equipped"]["weapon"]["id"]);
		Assert.Equal(other.equipment.id, Main.GameManager.player.weapon.id);
	}

	[Fact]
	public void FusionSpendsTheMaterialsAndRaisesTheLevel()
	{
		var c = Open("merchant");
		GameFixture.Tap(c.fusionTab);
		GameFixture.RunUntil(() => false, 1f);
		var sword = Thumb(c, InventoryType.Equipment, 1);
		var materials = new[] { Thumb(c, InventoryType.Garbage, 2), Thumb(c, InventoryType.Garbage, 1) };
		int coin = (int)fixture.ServerMember()["coin"];
		// The sword is chosen first, then both materials, before the upgrade button is tapped.
		DoubleTap(sword);
		foreach (var m in materials) DoubleTap(m);
		GameFixture.Tap(c.fusionTabController.fusionManage.upgradeButton);
		GameFixture.RunUntil(() => false, 2f);
		var member = fixture.ServerMember();
		// Fusing the two materials into the level 1 sword costs 100 coins, raises it to level 2
		// and removes both materials from the server inventory.
		Assert.Equal(coin - 100, (int)member["coin"]);
		Assert.Equal(2, (int)member["inventory"].First(i => (int)i["id"] == ((ItemInventory)sword.data).id)["level"]);
		Assert.DoesNotContain(member["inventory"], i => materials.Any(m => ((ItemInventory)m.data).id == (int)i["id"]));
		Assert.Equal(2, Main.GameManager.player.inventories.GetEquipmentByID(((ItemInventory)sword.data).id).level);
	}

	// The sell started on the weapons and kept on the materials' footer button (RevolutionFooterButton), a material picked and sold.
	[Fact]
	public void SellingAMaterialGivesItsSalePrice()
	{
		var c = Open("merchant");
		GameFixture.Tap(c.sellTab);
		GameFixture.RunUntil(() => false, 1f);
		GameFixture.Tap(c.sellController.startButton);
		GameFixture.Tap(c.materialButton);
		// The material with master ID 2 is sold; its sale price is expected to be 60 coins.
		var thumb = c.sellController.grid.GetComponentsInChildren<SellThumb>().First(t => t.item.refId == 2);
		int coin = (int)fixture.ServerMember()["coin"];
		GameFixture.Tap(thumb.gameObject);
		GameFixture.Tap(c.sellController.sellButton);
		// Half a second lets the SellConfirmDialog open, since FindObjectOfType returns null
		// before it exists and the tap would throw.
		GameFixture.RunUntil(() => false, 0.5f);
		GameFixture.Tap(UnityEngine.Object.FindObjectOfType<SellConfirmDialog>().confirmBtn);
		GameFixture.RunUntil(() => false, 1f);
		Assert.Equal(coin + 60, (int)fixture.ServerMember()["coin"]);
		Assert.DoesNotContain(fixture.ServerMember()["inventory"], i => (int)i["id"] == thumb.item.id);
		// The sold item must be gone from the sell grid as well as from the server.
		Assert.DoesNotContain(c.sellController.grid.GetComponentsInChildren<SellThumb>(), t => t.item.id == thumb.item.id);
	}

	[Fact]
	public void TappingAMaterialOrTheChosenEquipmentShowsItsPopup()
	{
		var c = Open("merchant");
		GameFixture.Tap(c.fusionTab);
		GameFixture.RunUntil(() => false, 1f);
		var ore = Thumb(c, InventoryType.Garbage, 1);
		GameFixture.Tap(ore.gameObject);
		var popup = UnityEngine.Object.FindObjectOfType<AllItemPopUpThumb>();
		// The popup for master ID 1 shows its name, EXP as its special stat, and the values 10 and
		// 20.
		Assert.Equal(new[] { "Iron Ore", "EXP", "10", "20" }, new[] { popup.headerLabel.text, popup.specialTitle.text, popup.specialValue.text, popup.priceValue.text });
		var sword = c.fusionTabController.gridd.GetComponentsInChildren<FusionThumb>().First(t => t.item.inventoryType == InventoryType.Equipment);
		DoubleTap(sword);
		// The popup found earlier is read again, so the slot tap must refill that same object with
		// the chosen equipment's name.
		GameFixture.Tap(c.fusionTabController.fusionManage.selectedItem);
		Assert.Equal(sword.item.name, popup.headerLabel.text);
	}
}
