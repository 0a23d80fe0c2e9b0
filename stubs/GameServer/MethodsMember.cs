// Stand-in for the game server: member data, character, tutorial, home, inbox, codes, friends and Facebook methods.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
	const int MaxFriends = 10;

	void AddMemberMethods()
	{
		AddM("member.data", r => new JObject { ["member"] = MemberJson(r.M), ["appVersion"] = data["server"]["appVersion"], ["storeUrl"] = data["server"]["storeUrl"] });
		AddM("member.data.quest", r => new JObject { ["member"] = MemberJson(r.M) });
		AddM("member.character.create", CharacterCreate);
		AddM("member.tutorial.complete", r =>
		{
			if (r.M.TutorialComplete) throw new ApiError(300, "Tutorial already completed.");
			r.M.TutorialComplete = true;
			return Result(r.M);
		});
		AddM("member.home.data", HomeData);
		AddM("member.inbox.data", r => Result(r.M));
		AddM("member.inbox.gift.receive", r =>
		{
			var gift = InboxEntry(r, true);
			Give(r.M, gift.Reward);
			r.M.Inbox.Remove(gift);
			return Result(r.M);
		});
		AddM("member.inbox.mail.read", r => { InboxEntry(r, false).IsRead = true; return Result(r.M); });
		AddM("member.inbox.mail.delete", r => { r.M.Inbox.Remove(InboxEntry(r, false)); return Result(r.M); });
		AddM("member.item.code.redeem", ItemCodeRedeem);
		AddM("member.friend.code.redeem", FriendCodeRedeem);
		AddM("member.friends.data", r => FriendsResult(r.M));
		AddM("member.friends.request", FriendRequest);
		AddM("member.friends.accept", r =>
		{
			var f = Friendship(r, x => !x.Accepted && x.To == r.M.Id);
			if (FriendCount(r.M) >= MaxFriends || FriendCount(members[f.From]) >= MaxFriends) throw new ApiError(303, "Friend list is full.");
			f.Accepted = true;
			return FriendsResult(r.M);
		});
		AddM("member.friends.delete", r => { friendships.Remove(Friendship(r, x => true)); return FriendsResult(r.M); });
		AddM("member.friends.gift", FriendGift);
		AddM("member.friends.search", r =>
		{
			var keyword = r.Str("keyword").Trim();
			var found = members.Values.Where(f => f != r.M && f.CreatedCharacter && keyword != ""
				&& (f.Name.Contains(keyword, StringComparison.OrdinalIgnoreCase) || f.Id.ToString() == keyword)).ToList();
			if (found.Count == 0) throw new ApiError(300, "No member found.");
			return new JObject { ["searchFriends"] = new JArray(found.Select(FriendJson)) };
		});
		AddM("member.friends.stage.data", r =>
		{
			var friendIDs = Friendships(r.M, true).Select(f => f.Other(r.M.Id)).ToHashSet();
			var strangers = members.Values.Where(f => f != r.M && f.CreatedCharacter && !friendIDs.Contains(f.Id)).Take(3);
			return new JObject { ["member"] = new JObject { ["assistFriends"] = FriendList(r.M, true), ["assistStranger"] = new JArray(strangers.Select(FriendJson)) } };
		});
		AddM("member.facebook.binding", r => { r.M.FBID = r.Str("FBID"); return Result(r.M); });
		AddM("member.facebook.friends.data", r =>
		{
			var ids = JArray.Parse(r.Str("FBIDs")).Select(t => (string)t).ToHashSet();
			var found = members.Values.Where(f => f != r.M && f.FBID != "" && ids.Contains(f.FBID));
			return new JObject { ["member"] = new JObject { ["facebookFriends"] = new JArray(found.Select(FriendJson)) } };
		});
	}

	JToken CharacterCreate(Req r)
	{
		var look = new JObject { ["name"] = r.Str("name").Trim(), ["hair"] = r.Str("hair"), ["upperFace"] = r.Str("upperFace"), ["lowerFace"] = r.Str("lowerFace"), ["gender"] = r.Int("gender") };
		if ((string)look["name"] == "") throw new ApiError(300, "Invalid name.");
		if ((string)look["hair"] == "") throw new ApiError(301, "Invalid hair.");
		if ((string)look["upperFace"] == "") throw new ApiError(302, "Invalid upper face.");
		if ((string)look["lowerFace"] == "") throw new ApiError(303, "Invalid lower face.");
		if (members.Values.Any(o => o != r.M && o.Name.Equals((string)look["name"], StringComparison.OrdinalIgnoreCase))) throw new ApiError(304, "Name is already in use.");
		CreateCharacter(r.M, look);
		return Result(r.M);
	}

	// 200 with the day's reward, 201 already claimed today, 202 every day of dailyLogin claimed.
	JToken HomeData(Req r)
	{
		var m = r.M;
		var rewards = (JArray)data["dailyLogin"];
		if (m.DailyLoginTime.Date == Now.Date) r.Code = 201;
		else if (m.DailyLoginCount >= rewards.Count) r.Code = 202;
		else
		{
			Give(m, (JObject)rewards[m.DailyLoginCount]);
			m.DailyLoginCount++;
			m.DailyLoginTime = Now;
		}
		int quests = m.Achievements.Concat(m.DailyQuests).Count(q => (bool?)(q["currentLevel"] ?? q)["success"] == true && (bool?)(q["currentLevel"] ?? q)["claim"] != true);
		return Result(m, ("questNotify", quests), ("inboxNotify", m.Inbox.Count(e => e.IsGift || !e.IsRead)),
			("socialNotify", friendships.Count(f => !f.Accepted && f.To == m.Id)));
	}

	InboxEntry InboxEntry(Req r, bool gift)
	{
		int id = r.Int("memberInboxID");
		return r.M.Inbox.FirstOrDefault(e => e.Id == id && e.IsGift == gift) ?? throw new ApiError(300, "Invalid member inbox ID.");
	}

	JToken ItemCodeRedeem(Req r)
	{
		var code = r.Str("itemCode").Trim().ToUpperInvariant();
		var entry = data["itemCodes"][code] ?? throw new ApiError(300, "Invalid item code.");
		if ((bool)entry["expired"]) throw new ApiError(301, "Expired code.");
		if (!r.M.ItemCodes.Add(code)) throw new ApiError(302, "Code already redeemed.");
		AddInbox(r.M, new JObject { ["title"] = "Item code " + code, ["message"] = "Your item code reward.", ["sender"] = "Game Team" }, (JObject)entry["reward"]);
		return Result(r.M);
	}

	// The friend code is the member ID of another member; both get a diamond gift in the inbox.
	JToken FriendCodeRedeem(Req r)
	{
		var code = r.Str("friendCode").Trim();
		if (r.M.FriendCodeRedeemed || !int.TryParse(code, out var id) || id == r.M.Id || !members.TryGetValue(id, out var owner)) throw new ApiError(300, "Invalid friend code.");
		var reward = new JObject { ["type"] = E("RewardType", "Diamond"), ["value"] = P("friendCodeDiamond") };
		AddInbox(r.M, new JObject { ["title"] = "Friend code", ["message"] = "You used " + owner.Name + "'s friend code.", ["sender"] = owner.Name }, reward);
		AddInbox(owner, new JObject { ["title"] = "Friend code", ["message"] = r.M.Name + " used your friend code.", ["sender"] = r.M.Name }, reward);
		r.M.FriendCodeRedeemed = true;
		return Result(r.M);
	}

	JToken FriendRequest(Req r)
	{
		int id = r.Int("friendID");
		if (id == r.M.Id || !members.TryGetValue(id, out var other)) throw new ApiError(300, "Invalid friend ID.");
		if (friendships.Any(f => f.Other(r.M.Id) == id && (f.From == r.M.Id || f.To == r.M.Id))) throw new ApiError(301, "Already sent a request.");
		if (FriendCount(r.M) >= MaxFriends || FriendCount(other) >= MaxFriends) throw new ApiError(303, "Friend list is full.");
		friendships.Add(new Friendship { Id = nextID++, From = r.M.Id, To = id });
		return FriendsResult(r.M);
	}

	JToken FriendGift(Req r)
	{
		var f = Friendship(r, x => x.Accepted);
		int other = f.Other(r.M.Id);
		if (r.M.GiftSent.TryGetValue(other, out var sent) && sent.Date == Now.Date) throw new ApiError(301, "Gift already sent today.");
		r.M.GiftSent[other] = Now;
		AddInbox(members[other], new JObject { ["title"] = "Energy gift", ["message"] = r.M.Name + " sent you energy.", ["sender"] = r.M.Name },
			new JObject { ["type"] = E("RewardType", "Energy"), ["value"] = P("friendGiftEnergy") });
		return FriendsResult(r.M);
	}

	IEnumerable<Friendship> Friendships(Member m, bool accepted) => friendships.Where(f => f.Accepted == accepted && (f.From == m.Id || f.To == m.Id));

	int FriendCount(Member m) => Friendships(m, true).Count();

	Friendship Friendship(Req r, Func<Friendship, bool> match)
	{
		int id = r.Int("memberFriendID");
		return friendships.FirstOrDefault(f => f.Id == id && (f.From == r.M.Id || f.To == r.M.Id) && match(f)) ?? throw new ApiError(300, "Invalid member friend ID.");
	}

	JArray FriendList(Member m, bool accepted, Func<Friendship, bool> match = null) => new JArray(Friendships(m, accepted).Where(match ?? (f => true)).Select(f =>
	{
		int other = f.Other(m.Id);
		var j = FriendJson(members[other]);
		j["memberFriendID"] = f.Id;
		j["energyGiftTimeStamp"] = Fmt(m.GiftSent.TryGetValue(other, out var gift) ? gift : Never);
		j["helpTimeStamp"] = Fmt(m.HelpUsed.TryGetValue(other, out var help) ? help : Never);
		return j;
	}));

	// friends; pending: requests others sent to this member (to accept); request: requests this member sent.
	JObject FriendsResult(Member m) => new JObject
	{
		["member"] = new JObject
		{
			["friends"] = FriendList(m, true),
			["pending"] = FriendList(m, false, f => f.To == m.Id),
			["request"] = FriendList(m, false, f => f.From == m.Id)
		}
	};
}
