// Stand-in for the game server: each member's state in memory (keyed by the sign-in userID) and its JSON views.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

internal class Member
{
	public int Id, Gender, Coin, Diamond, Energy, Exp, Level = 1, MaxWallet, GuardianSlotUnlock = 1, SelectedDeck, SelectedSkillRefID;
	public int DailyLoginCount, LoginCount;
	public string UserID, Token = "", Name = "", Hair = "", UpperFace = "", LowerFace = "", FBID = "";
	public bool CreatedCharacter, TutorialComplete, FriendCodeRedeemed, SecretShopUnlocked;
	public DateTime EnergyTime, DailyLoginTime, ShopTravelFree, ShopSecretFree, DailyDay;
	public readonly List<Owned> Guardians = new List<Owned>(), Skills = new List<Owned>(), Inventory = new List<Owned>();
	public List<int[]> Decks = new List<int[]> { new int[3], new int[3], new int[3], new int[3], new int[3] }; // as many as the client builds
	public readonly Dictionary<string, int> Equipped = new Dictionary<string, int> { ["weapon"] = 0, ["shield"] = 0, ["helm"] = 0, ["suite"] = 0 };
	public readonly List<InboxEntry> Inbox = new List<InboxEntry>();
	public readonly Dictionary<int, int> Stars = new Dictionary<int, int>(), SpecialRounds = new Dictionary<int, int>(), BossHp = new Dictionary<int, int>();
	public readonly Dictionary<int, DateTime> FreeGacha = new Dictionary<int, DateTime>(), GiftSent = new Dictionary<int, DateTime>(), HelpUsed = new Dictionary<int, DateTime>();
	public readonly HashSet<int> Tutorials = new HashSet<int>(), ShopPurchased = new HashSet<int>(), DailyPlayed = new HashSet<int>();
	public readonly HashSet<string> ItemCodes = new HashSet<string>();
	public JArray Trainings = new JArray(), Achievements = new JArray(), DailyQuests = new JArray();
	public List<JObject> PendingDrops = new List<JObject>();
	public JObject Ban; // {"memberStatusType": 1 temporary | 2 permanent, "endDate"}: member.login answers 302
	public string PendingStage;
}

// A guardian, skill or inventory entry the member owns.
internal class Owned
{
	public int Id, RefID, Level = 1, Exp, Soul, Type;
}

internal class InboxEntry
{
	public int Id;
	public bool IsGift, IsRead;
	public string Title, Message, Sender;
	public DateTime Sent;
	public JObject Reward;
}

internal class Friendship
{
	public int Id, From, To;
	public bool Accepted;
	public int Other(int me) => me == From ? To : From;
}

public partial class GameServer
{
	readonly Dictionary<int, Member> members = new Dictionary<int, Member>();
	readonly List<Friendship> friendships = new List<Friendship>();
	int nextMemberID = 1000, nextID = 1;

	Member NewMember(string userID)
	{
		var start = (JObject)data["newMember"];
		var m = new Member
		{
			Id = nextMemberID++, UserID = userID, Coin = (int)start["coin"], Diamond = (int)start["diamond"], Energy = (int)start["energy"],
			Level = (int)start["level"], Exp = (int)start["exp"], MaxWallet = (int)start["maxWallet"], GuardianSlotUnlock = (int)start["guardianSlotUnlock"],
			Hair = (string)start["hair"], UpperFace = (string)start["upperFace"], LowerFace = (string)start["lowerFace"],
			EnergyTime = Now, DailyLoginTime = Never, ShopTravelFree = Never, ShopSecretFree = Never,
			Trainings = new JArray(data["trainingLevels"].Where(l => (int)l["level"] == 0).Select(l => new JObject
				{ ["id"] = nextID++, ["type"] = l["type"], ["level"] = 0, ["isTraining"] = false, ["timeStamp"] = Fmt(Never) })),
			Achievements = new JArray(data["achievements"].Select(a => new JObject
				{ ["id"] = nextID++, ["achievementID"] = a["id"], ["value"] = 0, ["currentLevel"] = AchievementLevelJson(a["levels"][0], 0) }))
		};
		foreach (int refID in start["guardians"]) m.Guardians.Add(new Owned { Id = nextID++, RefID = refID });
		foreach (int refID in start["skills"]) m.Skills.Add(new Owned { Id = nextID++, RefID = refID });
		m.SelectedSkillRefID = m.Skills.Select(s => s.RefID).FirstOrDefault();
		foreach (int refID in start["equipment"])
		{
			var item = AddEquipment(m, refID, 1);
			m.Equipped[SlotOf(Equipment(refID))] = item.Id;
		}
		foreach (int refID in start["bag"]) AddEquipment(m, refID, 1);
		foreach (int refID in start["items"]) AddGarbage(m, refID);
		foreach (JObject mail in start["mails"]) AddInbox(m, mail, null);
		foreach (JObject gift in start["gifts"]) AddInbox(m, gift, (JObject)gift["reward"]);
		members[m.Id] = m;
		return m;
	}

	static JObject AchievementLevelJson(JToken level, int value) =>
		new JObject { ["id"] = level["id"], ["level"] = level["level"], ["success"] = value >= (int)level["target"], ["claim"] = false };

	// The day's quests, renewed when the day changes (with the daily stages).
	void ResetDaily(Member m)
	{
		if (m.DailyDay == Now.Date) return;
		m.DailyDay = Now.Date;
		m.DailyPlayed.Clear();
		m.DailyQuests = new JArray(data["dailyQuests"].Select(q => new JObject
			{ ["id"] = nextID++, ["dailyQuestID"] = q["id"], ["value"] = 0, ["success"] = (int)q["target"] <= 0, ["claim"] = false }));
	}

	// A running event's value (event.data), else 0.
	float EventValue(string key)
	{
		var e = data["events"][key];
		return e != null && (DateTime)e["startDate"] <= Now && Now < (DateTime)e["endDate"] ? (float)e["value"] : 0f;
	}

	Member ByUserID(string userID) => members.Values.FirstOrDefault(m => m.UserID == userID);

	void CreateCharacter(Member m, JObject look)
	{
		m.Name = (string)look["name"];
		m.Hair = (string)look["hair"];
		m.UpperFace = (string)look["upperFace"];
		m.LowerFace = (string)look["lowerFace"];
		m.Gender = (int)look["gender"];
		m.FBID = (string)look["FBID"] ?? m.FBID;
		m.CreatedCharacter = true;
	}

	// A preset member's further state (data.json otherMembers): tutorial, wallet, level, what it owns, its deck and friends.
	void Preset(Member m, JObject o)
	{
		m.TutorialComplete = (bool?)o["tutorialComplete"] ?? false;
		m.Ban = (JObject)o["ban"];
		foreach (int sequenceType in o["tutorials"] ?? new JArray()) m.Tutorials.Add(sequenceType);
		m.Coin = (int?)o["coin"] ?? m.Coin;
		m.Diamond = (int?)o["diamond"] ?? m.Diamond;
		m.Energy = (int?)o["energy"] ?? m.Energy;
		m.Level = (int?)o["level"] ?? m.Level;
		m.Exp = (int?)o["exp"] ?? m.Exp;
		m.GuardianSlotUnlock = (int?)o["guardianSlotUnlock"] ?? m.GuardianSlotUnlock;
		foreach (int refID in o["guardians"] ?? new JArray()) m.Guardians.Add(new Owned { Id = nextID++, RefID = refID });
		foreach (int refID in o["skills"] ?? new JArray()) m.Skills.Add(new Owned { Id = nextID++, RefID = refID });
		foreach (int refID in o["equipment"] ?? new JArray()) AddEquipment(m, refID, 1);
		foreach (int refID in o["items"] ?? new JArray()) AddGarbage(m, refID);
		foreach (var cleared in (JObject)o["stars"] ?? new JObject()) m.Stars[int.Parse(cleared.Key)] = (int)cleared.Value;
		if (o["deck"] != null) m.Decks[0] = o["deck"].Select(refID => m.Guardians.First(g => g.RefID == (int)refID).Id).ToArray();
		foreach (string userID in o["friends"] ?? new JArray()) friendships.Add(new Friendship { Id = nextID++, From = m.Id, To = ByUserID(userID).Id, Accepted = true });
		foreach (string userID in o["requestsFrom"] ?? new JArray()) friendships.Add(new Friendship { Id = nextID++, From = ByUserID(userID).Id, To = m.Id });
	}

	string SlotOf(JObject equipment)
	{
		int type = (int)equipment["type"];
		return type == E("EquipmentType", "Weapon") ? "weapon" : type == E("EquipmentType", "Shield") ? "shield" : type == E("EquipmentType", "Helm") ? "helm" : "suite";
	}

	Owned AddEquipment(Member m, int refID, int level)
	{
		if (Equipment(refID) == null) throw new ApiError(500, "No equipment " + refID + " in data.json.");
		var item = new Owned { Id = nextID++, RefID = refID, Type = E("InventoryType", "Equipment"), Level = level };
		m.Inventory.Add(item);
		return item;
	}

	void AddGarbage(Member m, int refID)
	{
		if (Garbage(refID) == null) throw new ApiError(500, "No item " + refID + " in data.json.");
		m.Inventory.Add(new Owned { Id = nextID++, RefID = refID, Type = E("InventoryType", "Garbage") });
	}

	// Soul stones raise their guardian (one the member lacks stands at level 0, not summoned): a level's maxSoul, as the soul box
	// shows it, takes the guardian to the next level while the master data has one; the souls over are kept.
	void AddSoul(Member m, int refID, int soul)
	{
		var master = Guardian(refID) ?? throw new ApiError(500, "No guardian " + refID + " in data.json.");
		var g = m.Guardians.FirstOrDefault(x => x.RefID == refID);
		if (g == null) m.Guardians.Add(g = new Owned { Id = nextID++, RefID = refID, Level = 0 });
		g.Soul += soul;
		for (var level = LevelOf(master, g.Level); level != null && LevelOf(master, g.Level + 1) != null && g.Soul >= (int)level["maxSoul"]; level = LevelOf(master, g.Level))
		{
			g.Soul -= (int)level["maxSoul"];
			g.Level++;
		}
	}

	void AddInbox(Member m, JObject text, JObject reward) =>
		m.Inbox.Add(new InboxEntry { Id = nextID++, IsGift = reward != null, Title = (string)text["title"], Message = (string)text["message"], Sender = (string)text["sender"], Sent = Now, Reward = reward });

	// A reward in the RewardParserHelper shape {type, refID, value, level}.
	void Give(Member m, JObject reward)
	{
		int type = (int)reward["type"], value = (int?)reward["value"] ?? 1, refID = (int?)reward["refID"] ?? 0;
		if (type == E("RewardType", "Coin")) m.Coin += value;
		else if (type == E("RewardType", "Diamond")) m.Diamond += value;
		else if (type == E("RewardType", "Energy")) m.Energy += value;
		else if (type == E("RewardType", "SoulStone")) AddSoul(m, refID, value);
		else if (type == E("RewardType", "Equipment")) for (int i = 0; i < value; i++) AddEquipment(m, refID, (int?)reward["level"] ?? 1);
		else if (type == E("RewardType", "Garbage")) for (int i = 0; i < value; i++) AddGarbage(m, refID);
		else throw new ApiError(500, "Unknown reward type " + type + ".");
	}

	// Takes a price in coin or diamond, or answers the method's own code for too little.
	void Pay(Member m, bool diamond, int price, int notEnoughCoin, int notEnoughDiamond)
	{
		if (diamond)
		{
			if (m.Diamond < price) throw new ApiError(notEnoughDiamond, "Not enough diamond.");
			m.Diamond -= price;
		}
		else
		{
			if (m.Coin < price) throw new ApiError(notEnoughCoin, "Not enough coin.");
			m.Coin -= price;
		}
	}

	void PayPriceType(Member m, int priceType, int price, int notEnoughCoin, int notEnoughDiamond) =>
		Pay(m, priceType == E("PriceType", "Diamond"), price, notEnoughCoin, notEnoughDiamond);

	void AddExp(Member m, int exp)
	{
		m.Exp += exp;
		while (true)
		{
			int max = (int)Level(m.Level)["maxExp"];
			if (max <= 0 || m.Exp < max || !data["levels"].Any(l => (int)l["level"] == m.Level + 1)) break;
			m.Exp -= max;
			m.Level++;
		}
	}

	// One energy per prices.energySeconds up to the level's maxEnergy.
	void RegenEnergy(Member m)
	{
		int max = (int)Level(m.Level)["maxEnergy"], step = P("energySeconds");
		if (m.Energy >= max) { m.EnergyTime = Now; return; }
		int gained = (int)((Now - m.EnergyTime).TotalSeconds / step);
		m.Energy = Math.Min(max, m.Energy + gained);
		m.EnergyTime = m.Energy >= max ? Now : m.EnergyTime.AddSeconds(gained * step);
	}

	void TakeEnergy(Member m, int energy, int notEnoughCode)
	{
		int max = (int)Level(m.Level)["maxEnergy"];
		if (m.Energy < energy) throw new ApiError(notEnoughCode, "Not enough energy.");
		if (m.Energy >= max) m.EnergyTime = Now;
		m.Energy -= energy;
	}

	#region JSON views

	JArray InventoryJson(Member m) => new JArray(m.Inventory.Select(i => new JObject { ["id"] = i.Id, ["refID"] = i.RefID, ["type"] = i.Type, ["level"] = i.Level, ["exp"] = i.Exp }));

	JArray GuardiansJson(Member m) => new JArray(m.Guardians.Select(g => new JObject { ["id"] = g.Id, ["refID"] = g.RefID, ["level"] = g.Level, ["soul"] = g.Soul }));

	JObject SkillJson(Owned s) => new JObject { ["id"] = s.Id, ["refID"] = s.RefID, ["level"] = s.Level };

	JObject EquippedJson(Member m) => new JObject(m.Equipped.Select(slot =>
	{
		var item = m.Inventory.FirstOrDefault(i => i.Id == slot.Value);
		return new JProperty(slot.Key, new JObject { ["id"] = slot.Value, ["refID"] = item?.RefID ?? 0, ["level"] = item?.Level ?? 0 });
	}));

	JObject InboxJson(Member m)
	{
		JObject Entry(InboxEntry e) => new JObject
		{
			["id"] = e.Id, ["title"] = e.Title, ["message"] = e.Message, ["sender"] = e.Sender,
			["sentDate"] = Fmt(e.Sent), ["expireDate"] = Fmt(e.Sent.AddDays(30)), ["isRead"] = e.IsRead
		};
		return new JObject
		{
			["gift"] = new JArray(m.Inbox.Where(e => e.IsGift).Select(e => { var j = Entry(e); j["reward"] = e.Reward.DeepClone(); return j; })),
			["mail"] = new JArray(m.Inbox.Where(e => !e.IsGift).Select(Entry))
		};
	}

	// The whole member: what MemberMethodDataParser and every "member" reader of the client take from it.
	JObject MemberJson(Member m) => new JObject
	{
		["id"] = m.Id, ["userID"] = m.UserID, ["name"] = m.Name, ["gender"] = m.Gender,
		["hair"] = m.Hair, ["upperFace"] = m.UpperFace, ["lowerFace"] = m.LowerFace,
		["coin"] = m.Coin, ["diamond"] = m.Diamond, ["exp"] = m.Exp, ["level"] = m.Level, ["maxWallet"] = m.MaxWallet,
		["energy"] = m.Energy, ["energyTimeStamp"] = Fmt(m.EnergyTime),
		["isCreatedCharacter"] = m.CreatedCharacter, ["isTutorialComplete"] = m.TutorialComplete, ["isFriendCodeRedeemed"] = m.FriendCodeRedeemed,
		["friendCode"] = m.Id.ToString(), ["FBID"] = m.FBID,
		["freeGacha"] = new JArray(m.FreeGacha.Select(f => new JObject { ["type"] = f.Key, ["timeStamp"] = Fmt(f.Value) })),
		["trainings"] = m.Trainings.DeepClone(),
		["guardians"] = GuardiansJson(m),
		["guardianDecks"] = new JArray(m.Decks.Select(d => new JArray(d))),
		["guardianSlotUnlock"] = m.GuardianSlotUnlock, ["selectedGuardianDeckIndex"] = m.SelectedDeck,
		["selectedSkillID"] = m.SelectedSkillRefID,
		["skills"] = new JArray(m.Skills.Select(SkillJson)),
		["stageGenerals"] = new JArray(m.Stars.Select(s => new JObject { ["stageGeneralID"] = s.Key, ["star"] = s.Value })),
		["inventory"] = InventoryJson(m),
		["equipped"] = EquippedJson(m),
		["achievements"] = m.Achievements.DeepClone(),
		["dailyQuests"] = m.DailyQuests.DeepClone(),
		["tutorials"] = new JArray(m.Tutorials.Select(t => new JObject { ["sequenceType"] = t })),
		["inbox"] = InboxJson(m),
		["dailyLoginCount"] = m.DailyLoginCount, ["dailyLoginTimeStamp"] = Fmt(m.DailyLoginTime),
		["shopTravelFreeRefreshTime"] = Fmt(m.ShopTravelFree), ["shopSecretFreeRefreshTime"] = Fmt(m.ShopSecretFree)
	};

	JObject Result(Member m, params (string key, JToken value)[] extra)
	{
		var result = new JObject { ["member"] = MemberJson(m), ["unlockedAchievements"] = new JArray() };
		foreach (var (key, value) in extra) result[key] = value;
		return result;
	}

	// Another member as MemberFriendMethodDataParser.ParseFriendData reads it.
	JObject FriendJson(Member f)
	{
		var skill = f.Skills.FirstOrDefault(s => s.RefID == f.SelectedSkillRefID) ?? f.Skills.FirstOrDefault() ?? new Owned();
		var attack = f.Trainings.FirstOrDefault(t => (int?)t["type"] == E("TrainingType", "Attack"));
		return new JObject
		{
			["id"] = f.Id, ["userID"] = f.UserID, ["name"] = f.Name, ["level"] = f.Level, ["gender"] = f.Gender,
			["hair"] = f.Hair, ["upperFace"] = f.UpperFace, ["lowerFace"] = f.LowerFace, ["FBID"] = f.FBID,
			["trainingsAttackLevel"] = (int?)attack?["level"] ?? 0,
			["selectedSkill"] = SkillJson(skill),
			["equipped"] = EquippedJson(f)
		};
	}

	#endregion
}
