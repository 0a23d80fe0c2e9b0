// Stand-in for the game server: stage start/submit (general, daily, diamond mine, barbel tower, boss), revive and treasure.
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
	void AddStageMethods()
	{
		AddM("member.stage.start", r =>
		{
			var stage = StageGeneral(r.Int("stageGeneralID")) ?? throw new ApiError(300, "Invalid stage general ID.");
			int friendID = r.OptInt("memberFriendID", 0);
			var help = friendships.FirstOrDefault(f => f.Id == friendID && f.Accepted && (f.From == r.M.Id || f.To == r.M.Id));
			if (help != null && r.M.HelpUsed.TryGetValue(help.Other(r.M.Id), out var used) && used.Date == Now.Date) throw new ApiError(303, "Friend already helped today.");
			var result = StartStage(r, "general:" + stage["id"], stage, 301);
			if (help != null) r.M.HelpUsed[help.Other(r.M.Id)] = Now;
			return result;
		}, true);
		AddM("member.stage.submit", r =>
		{
			int id = r.Int("stageGeneralID"), star = r.Int("star"), coin = r.Int("coin");
			var stage = StageGeneral(id) ?? throw new ApiError(300, "Invalid stage general ID.");
			var expPercent = data["stageExpStarPercent"][star.ToString()] ?? throw new ApiError(400, "Form field \"star\" is not a star count.");
			r.M.Stars[id] = System.Math.Max(star, r.M.Stars.TryGetValue(id, out var had) ? had : 0);
			return SubmitStage(r, "general:" + id, stage, coin, 0, (int)expPercent);
		}, true);
		AddM("member.stage.revive", r =>
		{
			int round = r.Int("round");
			if (round < 1) throw new ApiError(300, "Invalid round.");
			if (r.OptInt("isVungleFreeRevive", 0) != 1) Pay(r.M, true, P("reviveBegin") + P("reviveIncrease") * (round - 1), 301, 301);
			return Result(r.M);
		});
		AddM("member.stage.treasure.get", TreasureGet);
		AddM("member.stage.daily.data", r =>
		{
			return new JObject
			{
				["timeStamp"] = Fmt(Now),
				["memberStageDailys"] = new JArray(StageDailys().Where(IsToday).Select(s => new JObject { ["stageDailyID"] = s["stageDailyID"], ["isPlayed"] = r.M.DailyPlayed.Contains((int)s["stageDailyID"]) }))
			};
		});
		AddM("member.stage.daily.start", r =>
		{
			int id = r.Int("stageDailyID");
			var stage = StageDaily(id) ?? throw new ApiError(300, "Invalid stage daily ID.");
			if (!IsToday(stage) || !IsOpen(stage)) throw new ApiError(301, "The stage's day or hours have passed.");
			if (r.M.DailyPlayed.Contains(id)) throw new ApiError(302, "Already played this round.");
			var result = StartStage(r, "daily:" + id, stage, 301);
			r.M.DailyPlayed.Add(id);
			return result;
		});
		AddM("member.stage.daily.submit", r => SubmitSpecial(r, "stageDailyID", id => StageDaily(id), "daily:"));
		AddM("member.stage.special.data", r => new JObject
		{
			["timeStamp"] = Fmt(Now),
			["stageDiamondMines"] = new JArray(data["stageDiamondMines"].Select(s => SpecialView(r.M, (JObject)s, Now))),
			["stageBarbelTowers"] = new JArray(data["stageBarbelTowers"].Select(s => SpecialView(r.M, (JObject)s, Now)))
		});
		AddM("member.stage.special.refresh", r =>
		{
			var stage = SpecialStage(r, 300);
			int id = (int)stage["stageSpecialID"], max = (int)stage["maxRound"];
			if (RemainRound(r.M, stage) >= max) throw new ApiError(304, "Already at max round.");
			PayPriceType(r.M, (int)stage["refreshPriceType"], (int)stage["refreshPrice"], 302, 303);
			r.M.SpecialRounds[id] = max;
			return Result(r.M, ("remainRound", max));
		});
		AddM("member.stage.special.start", r =>
		{
			var stage = SpecialStage(r, 301);
			int id = (int)stage["stageSpecialID"], left = RemainRound(r.M, stage);
			if (left < 1) throw new ApiError(303, "No round left to play.");
			var result = StartStage(r, "special:" + id, stage, 304);
			r.M.SpecialRounds[id] = left - 1;
			return result;
		});
		AddM("member.stage.boss.data", r => new JObject
		{
			["timeStamp"] = Fmt(Now),
			["stageBosses"] = new JArray(data["stageBosses"].Select(s =>
			{
				var view = SpecialView(r.M, (JObject)s, Now);
				view["remainHp"] = r.M.BossHp.TryGetValue((int)s["stageBossID"], out var hp) ? hp : (int)s["maxHp"];
				return view;
			}))
		});
		AddM("member.stage.boss.submit", r =>
		{
			// A beaten boss's hp may have gone below zero (the client sends it as it is): nothing is left.
			int id = r.Int("stageBossID"), hp = System.Math.Max(0, r.Int("bossRemainHp"));
			var stage = Special("stageBosses", "stageBossID", id) ?? throw new ApiError(300, "Invalid stage boss ID.");
			var result = SubmitSpecial(r, "stageBossID", x => stage, "special:");
			r.M.BossHp[id] = System.Math.Min(hp, (int)stage["maxHp"]);
			result["member"] = MemberJson(r.M);
			return result;
		});
		AddM("member.stage.barbeltower.submit", r => SubmitSpecial(r, "stageBarbelTowerID", id => Special("stageBarbelTowers", "stageBarbelTowerID", id), "special:"));
		AddM("member.stage.diamondmine.submit", r =>
		{
			int diamond = r.Int("diamond");
			if (diamond < 0) throw new ApiError(302, "Invalid diamond.");
			var result = SubmitSpecial(r, "stageDiamondMineID", id => Special("stageDiamondMines", "stageDiamondMineID", id), "special:");
			r.M.Diamond += diamond;
			result["member"] = MemberJson(r.M);
			return result;
		});
	}

	// Takes the stage's energy (not in the tutorial) and rolls its drops, which the submit gives.
	JObject StartStage(Req r, string key, JObject stage, int notEnoughEnergy)
	{
		float energyRate = System.Math.Clamp(EventValue("energy"), 0f, 1f);
		if (!r.Tutorial) TakeEnergy(r.M, (int)System.Math.Ceiling((int)stage["energy"] * (energyRate == 0f ? 1f : energyRate)), notEnoughEnergy);
		r.M.PendingStage = key;
		r.M.PendingDrops = RollDrops();
		return new JObject
		{
			["timeStamp"] = Fmt(Now),
			["member"] = MemberJson(r.M),
			["items"] = new JArray(r.M.PendingDrops.Select(d => d["id"]))
		};
	}

	// Coin sent by the client, the stage's exp (a general stage's by its stars, in percent) and the drops rolled at its start.
	JObject SubmitStage(Req r, string key, JObject stage, int coin, int diamond, int expPercent = 100)
	{
		if (coin < 0) throw new ApiError(301, "Invalid coin.");
		var m = r.M;
		m.Coin += coin;
		m.Diamond += diamond;
		AddExp(m, (int)((int)((int)stage["exp"] * System.Math.Max(EventValue("exp"), 1f)) * (expPercent / 100f)));
		if (m.PendingStage == key)
			foreach (var d in m.PendingDrops)
			{
				int category = (int)d["category"], refID = (int)d["refID"];
				if (category == 0) AddGarbage(m, refID);
				else if (category == 1) AddEquipment(m, refID, (int?)d["level"] ?? 1);
				else AddSoul(m, refID, (int?)d["soul"] ?? 1);
			}
		m.PendingStage = null;
		m.PendingDrops.Clear();
		return Result(m);
	}

	JObject SubmitSpecial(Req r, string idKey, System.Func<int, JObject> find, string keyPrefix)
	{
		int id = r.Int(idKey), coin = r.Int("coin");
		var stage = find(id) ?? throw new ApiError(300, "Invalid " + idKey + ".");
		return SubmitStage(r, keyPrefix + (stage["stageSpecialID"] ?? id), stage, coin, 0);
	}

	// stageSpecialID + stageEventID of a diamond mine, barbel tower or boss stage.
	JObject SpecialStage(Req r, int badEventCode)
	{
		int id = r.Int("stageSpecialID"), eventID = r.Int("stageEventID");
		var stage = Specials().FirstOrDefault(s => (int)s["stageSpecialID"] == id) ?? throw new ApiError(300, "Invalid stage special ID.");
		if ((int)stage["stageEventID"] != eventID) throw new ApiError(badEventCode, "Invalid stage event ID.");
		return stage;
	}

	static int RemainRound(Member m, JObject stage) => m.SpecialRounds.TryGetValue((int)stage["stageSpecialID"], out var left) ? left : (int)stage["maxRound"];

	// stageBonusID: a boss's bonus; one of its treasures by chance, doubled with treasureBoost (prices.treasureBoost diamonds, 302).
	JToken TreasureGet(Req r)
	{
		int bonusID = r.Int("stageBonusID"), boost = r.Int("treasureBoost");
		var bonus = data["stageMonsters"].Children<JProperty>().SelectMany(p => p.Value).FirstOrDefault(s => (int?)s["stageBonusID"] == bonusID)?["bonus"]
			?? throw new ApiError(300, "Invalid stage bonus ID.");
		if (boost < 0) throw new ApiError(301, "Invalid treasure boost.");
		var m = r.M;
		if (boost > 0) Pay(m, true, P("treasureBoost"), 302, 302);
		var treasures = ((JObject)bonus["treasures"]).Properties().SelectMany(p => p.Value.Select(t => (category: int.Parse(p.Name), t: (JObject)t))).ToList();
		int roll = rng.Next(System.Math.Max(1, treasures.Sum(x => (int)x.t["chance"])));
		var pick = treasures.SkipWhile(x => (roll -= (int)x.t["chance"]) >= 0).First();
		int times = boost > 0 ? 2 : 1;
		var t = pick.t;
		for (int i = 0; i < times; i++)
			switch (pick.category)
			{
				case 0: AddGarbage(m, (int)t["refID"]); break;
				case 1: AddEquipment(m, (int)t["refID"], (int?)t["level"] ?? 1); break;
				case 2: AddSoul(m, (int)t["refID"], (int)t["soul"]); break;
				case 3: m.Diamond += (int)t["value"]; break;
				case 4: m.Coin += (int)t["value"]; break;
				case 6: m.Energy += (int)t["value"]; break;
			}
		return Result(m, ("stageBonusTreasureID", (int)t["id"]));
	}
}
