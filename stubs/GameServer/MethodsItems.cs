// Stand-in for the game server: inventory, gacha, shop, in-app, wallet, guardian and skill methods.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
	void AddItemMethods()
	{
		AddM("member.inventory.equip", Equip, true);
		AddM("member.inventory.fusion", Fusion, true);
		AddM("member.inventory.sell", r =>
		{
			var items = r.Ints("inventoryIDs").Select(id => OwnedItem(r.M, id, 300)).ToList();
			if (items.Any(i => r.M.Equipped.ContainsValue(i.Id)) || items.Distinct().Count() != items.Count) throw new ApiError(300, "Invalid inventory ID.");
			foreach (var i in items)
			{
				r.M.Coin += (int)(IsEquipment(i) ? LevelOf(Equipment(i.RefID), i.Level) : Garbage(i.RefID))["sale"];
				r.M.Inventory.Remove(i);
			}
			return Result(r.M);
		});
		AddM("member.gacha.purchase", Gacha, true);
		AddM("member.shop.data", ShopData);
		AddM("member.shop.purchase", ShopPurchase);
		AddM("member.shop.secret.unlock", r =>
		{
			if (r.M.SecretShopUnlocked) throw new ApiError(300, "Secret shop already unlocked.");
			Pay(r.M, true, P("secretShopUnlock"), 301, 301);
			r.M.SecretShopUnlocked = true;
			return Result(r.M);
		});
		AddM("member.iap.purchase", InAppPurchase);
		AddM("member.maxwallet.purchase", r =>
		{
			int steps = r.Int("value");
			if (steps < 1) throw new ApiError(300, "Invalid value.");
			Pay(r.M, true, steps * P("maxWalletStepDiamond"), 300, 300);
			r.M.MaxWallet += steps * P("maxWalletStep");
			return Result(r.M);
		});
		AddM("member.guardians.slot.unlock", SlotUnlock, true);
		AddM("member.guardians.submit", GuardiansSubmit, true);
		AddM("member.skill.submit", r =>
		{
			int id = r.Int("memberSkillID");
			r.M.SelectedSkillRefID = (r.M.Skills.FirstOrDefault(s => s.Id == id) ?? throw new ApiError(301, "Invalid member skill ID.")).RefID;
			return Result(r.M);
		}, true);
		AddM("member.skill.upgrade", SkillUpgrade, true);
	}

	Owned OwnedItem(Member m, int id, int code) => m.Inventory.FirstOrDefault(i => i.Id == id) ?? throw new ApiError(code, "Invalid inventory ID " + id + ".");

	bool IsEquipment(Owned item) => item.Type == E("InventoryType", "Equipment");

	// Equips four owned pieces, each in its own slot (0 leaves a slot empty).
	JToken Equip(Req r)
	{
		var chosen = new Dictionary<string, int> { ["weapon"] = r.Int("weaponInventoryID"), ["helm"] = r.Int("helmInventoryID"), ["shield"] = r.Int("shieldInventoryID"), ["suite"] = r.Int("suitInventoryID") };
		foreach (var slot in chosen.Where(s => s.Value != 0))
		{
			var item = OwnedItem(r.M, slot.Value, 300);
			if (!IsEquipment(item) || SlotOf(Equipment(item.RefID)) != slot.Key) throw new ApiError(300, "Inventory " + item.Id + " does not fit " + slot.Key + ".");
		}
		foreach (var slot in chosen) r.M.Equipped[slot.Key] = slot.Value;
		return Result(r.M);
	}

	// Spends the level's require item, the fusion items and the fusion price; their exp raises the equipment.
	JToken Fusion(Req r)
	{
		var m = r.M;
		var equipment = OwnedItem(m, r.Int("equipmentID"), 300);
		if (!IsEquipment(equipment)) throw new ApiError(300, "Not an equipment.");
		var master = Equipment(equipment.RefID);
		var level = LevelOf(master, equipment.Level);
		if ((int)level["maxExp"] <= 0 || LevelOf(master, equipment.Level + 1) == null) throw new ApiError(301, "Equipment is at max level.");
		int requireID = r.Int("requireItemID");
		var used = r.Ints("fusionItemIDs").Select(id => OwnedItem(m, id, 303)).ToList();
		if (used.Contains(equipment) || used.Any(i => m.Equipped.ContainsValue(i.Id)) || used.Distinct().Count() != used.Count) throw new ApiError(303, "Invalid fusion item.");
		if ((int)level["requireItem"] > 0)
		{
			var require = m.Inventory.FirstOrDefault(i => i.Id == requireID && i.RefID == (int)level["requireItem"] && i.Type == (int)level["requireType"]);
			if (require == null || used.Contains(require)) throw new ApiError(302, "Invalid require item.");
			used.Add(require);
		}
		if (m.Coin < (int)level["fusionPrice"]) throw new ApiError(304, "Not enough coin.");
		m.Coin -= (int)level["fusionPrice"];
		foreach (var i in used)
		{
			if ((int)level["requireItem"] <= 0 || i.Id != requireID) equipment.Exp += IsEquipment(i) ? 10 * (int)Equipment(i.RefID)["star"] : (int)Garbage(i.RefID)["exp"];
			m.Inventory.Remove(i);
		}
		for (var l = level; (int)l["maxExp"] > 0 && equipment.Exp >= (int)l["maxExp"] && LevelOf(master, equipment.Level + 1) != null; l = LevelOf(master, equipment.Level))
		{
			equipment.Exp -= (int)l["maxExp"];
			equipment.Level++;
		}
		return Result(m);
	}

	// type, time (draws): a free draw when the type's free time has passed, else its price (302 coin, 303 diamond); the tutorial draw is free.
	JToken Gacha(Req r)
	{
		var m = r.M;
		int type = r.Int("type"), time = r.Int("time");
		var price = data["gacha"]["prices"][type.ToString()] ?? throw new ApiError(301, "Invalid gacha type.");
		if (time < 1) throw new ApiError(300, "Invalid gacha time.");
		int free = (int)price["freeSeconds"];
		if (r.Tutorial) { }
		else if (time == 1 && free > 0 && (!m.FreeGacha.TryGetValue(type, out var last) || (Now - last).TotalSeconds >= free)) m.FreeGacha[type] = Now;
		else
		{
			int full = (int)price["price"] * time;
			Pay(m, (string)price["currency"] == "diamond", full - (int)System.Math.Ceiling(full * EventValue("gachaDiscount")), 302, 303);
		}
		var pool = (JArray)data["gacha"]["pools"][r.Tutorial ? "tutorial" : type.ToString()];
		var drawn = new JArray();
		for (int i = 0; i < time; i++)
		{
			var item = (JObject)pool[rng.Next(pool.Count)].DeepClone();
			GiveShopItem(m, item, 1);
			drawn.Add(item);
		}
		return Result(m, ("gacha", drawn));
	}

	// A shop or gacha item {type (ShopItemType), refID, value, level}.
	void GiveShopItem(Member m, JObject item, int count)
	{
		int type = (int)item["type"], refID = (int)item["refID"], value = (int?)item["value"] ?? 1;
		if (type == E("ShopItemType", "SoulStone")) AddSoul(m, refID, value * count);
		else if (type == E("ShopItemType", "Equipment")) for (int i = 0; i < value * count; i++) AddEquipment(m, refID, (int?)item["level"] ?? 1);
		else for (int i = 0; i < value * count; i++) AddGarbage(m, refID);
	}

	IEnumerable<(string shop, JObject item)> ShopItems() =>
		new[] { "travel", "secret" }.SelectMany(shop => data["shop"][shop].Cast<JObject>().Select(item => (shop, item)));

	// shopTypeRefresh (optional): renews that shop's items, free with isVungleFreeRefresh=1, else prices.shopRefresh diamonds (300).
	JToken ShopData(Req r)
	{
		var m = r.M;
		int refresh = r.OptInt("shopTypeRefresh", E("ShopType", "None"));
		if (refresh != E("ShopType", "None"))
		{
			string shop = refresh == E("ShopType", "Travel") ? "travel" : refresh == E("ShopType", "Secret") ? "secret" : throw new ApiError(400, "Invalid shopTypeRefresh.");
			if (r.OptInt("isVungleFreeRefresh", 0) == 1)
			{
				if (shop == "travel") m.ShopTravelFree = Now; else m.ShopSecretFree = Now;
			}
			else Pay(m, true, P("shopRefresh"), 300, 300);
			foreach (var (s, item) in ShopItems()) if (s == shop) m.ShopPurchased.Remove((int)item["id"]);
		}
		var result = Result(m, ("shopTravelRefreshTime", Fmt(Now.Date.AddDays(1))), ("shopSecretRefreshTime", Fmt(Now.Date.AddDays(1))));
		foreach (var shop in new[] { "travel", "secret" })
			result[shop] = new JArray(ShopItems().Where(x => x.shop == shop).Select(x =>
			{
				var j = (JObject)x.item.DeepClone();
				j["purchased"] = m.ShopPurchased.Contains((int)x.item["id"]);
				return j;
			}));
		return result;
	}

	JToken ShopPurchase(Req r)
	{
		int id = r.Int("shopItemID");
		var (shop, item) = ShopItems().FirstOrDefault(x => (int)x.item["id"] == id);
		if (item == null) throw new ApiError(300, "Invalid shop item.");
		if (r.M.ShopPurchased.Contains(id)) throw new ApiError(302, "Shop item already purchased.");
		PayPriceType(r.M, (int)item["priceType"], (int)item["price"], 303, 303);
		GiveShopItem(r.M, item, 1);
		r.M.ShopPurchased.Add(id);
		var result = Result(r.M);
		result["member"]["type"] = item["type"];
		return result;
	}

	// Diamond packages are bought with money (the store stands outside); coin and energy packages cost their price in diamonds (301).
	JToken InAppPurchase(Req r)
	{
		int id = r.Int("inAppPurchaseID");
		var found = ((JObject)data["iap"]).Properties().SelectMany(p => p.Value.Select(v => (kind: p.Name, item: (JObject)v))).FirstOrDefault(x => (int)x.item["id"] == id);
		if (found.item == null) throw new ApiError(300, "Invalid in-app purchase ID.");
		var m = r.M;
		int total = (int)found.item["totalValue"];
		if (found.kind == "diamonds") m.Diamond += total;
		else
		{
			Pay(m, true, (int)(float)found.item["price"], 301, 301);
			if (found.kind == "coins") m.Coin += total; else m.Energy += total;
		}
		foreach (JObject reward in found.item["package"]["rewards"] ?? new JArray()) Give(m, reward);
		return Result(m);
	}

	// guardianSlotUnlock: the slot to open (the next one), priceType: coin or diamond (too little: 301).
	JToken SlotUnlock(Req r)
	{
		var m = r.M;
		int slot = r.Int("guardianSlotUnlock"), priceType = r.Int("priceType");
		var price = data["prices"]["guardianSlot"][slot.ToString()];
		if (slot != m.GuardianSlotUnlock + 1 || price == null) throw new ApiError(301, "Slot not available.");
		if (!r.Tutorial) PayPriceType(m, priceType, (int)price[priceType == E("PriceType", "Diamond") ? "diamond" : "coin"], 301, 301);
		m.GuardianSlotUnlock = slot;
		return Result(m);
	}

	// selectedGuardianDeckIndex, guardiansIDs "[[id, id, 0], [..], [..], [..], [..]]" (0: empty place).
	JToken GuardiansSubmit(Req r)
	{
		var m = r.M;
		int index = r.Int("selectedGuardianDeckIndex");
		JArray decks;
		try { decks = JArray.Parse(r.Str("guardiansIDs")); }
		catch (Newtonsoft.Json.JsonException) { throw new ApiError(400, "Form field \"guardiansIDs\" is not a list of decks."); }
		if (index < 0 || index >= m.Decks.Count || decks.Count > m.Decks.Count) throw new ApiError(300, "Deck not available.");
		var parsed = decks.Select(d => d.Select(id => (int)id).ToArray()).ToList();
		foreach (var deck in parsed)
		{
			if (deck.Length > 3 || deck.Skip(m.GuardianSlotUnlock).Any(id => id != 0)) throw new ApiError(300, "Slot not available.");
			if (deck.Any(id => id != 0 && m.Guardians.All(g => g.Id != id))) throw new ApiError(301, "Invalid guardian ID.");
		}
		for (int i = 0; i < parsed.Count; i++) m.Decks[i] = parsed[i].Concat(new int[3]).Take(3).ToArray();
		m.SelectedDeck = index;
		return Result(m);
	}

	// skillID: the skill's master ID; level 1 unlocks it. Price: the next level's price in coin (301).
	JToken SkillUpgrade(Req r)
	{
		var m = r.M;
		int refID = r.Int("skillID");
		var master = SkillMaster(refID) ?? throw new ApiError(300, "Invalid skill ID.");
		var owned = m.Skills.FirstOrDefault(s => s.RefID == refID);
		int next = owned == null ? 1 : owned.Level + 1;
		// A level's price buys the next one.
		var level = master["skillLevel"].FirstOrDefault(l => (int)l["level"] == next - 1);
		if (level == null || !master["skillLevel"].Any(l => (int)l["level"] == next) || (int)master["unlockLevel"] > m.Level) throw new ApiError(300, "Skill cannot be upgraded.");
		if (!r.Tutorial) Pay(m, false, (int)level["price"], 301, 301);
		if (owned == null) m.Skills.Add(owned = new Owned { Id = nextID++, RefID = refID, Level = 0 });
		owned.Level = next;
		var result = Result(m);
		result["member"]["skill"] = SkillJson(owned);
		return result;
	}
}
