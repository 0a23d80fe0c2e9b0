// Stand-in for the game server: events, energy, achievement and daily quest claims, and trainings.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
	static readonly string[] EventKeys = { "gachaDiscount", "exp", "energy", "dropRate", "gold", "powerUp" };

	void AddProgressMethods()
	{
		Add("event.data", r => new JObject
		{
			["now"] = Fmt(Now),
			["events"] = new JObject(EventKeys.Where(k => EventValue(k) != 0f).Select(k => new JProperty(k, new JObject { ["value"] = EventValue(k) })))
		});
		// Energy is regenerated on every member call (Auth); this answers its state.
		AddM("member.energy.increase", r => Result(r.M, ("timeStamp", Fmt(Now))));
		AddM("member.achievement.claim", r =>
		{
			int id = r.Int("memberAchievementLevelID");
			var a = r.M.Achievements.FirstOrDefault(x => (int)x["currentLevel"]["id"] == id) ?? throw new ApiError(300, "Invalid member achievement level ID.");
			var levels = data["achievements"].First(x => (int)x["id"] == (int)a["achievementID"])["levels"];
			var current = levels.First(l => (int)l["id"] == id);
			Claim(r.M, (JObject)a["currentLevel"], current);
			var next = levels.FirstOrDefault(l => (int)l["level"] == (int)current["level"] + 1);
			if (next != null) a["currentLevel"] = AchievementLevelJson(next, (int)a["value"]);
			return Result(r.M);
		});
		AddM("member.dailyquest.claim", r =>
		{
			int id = r.Int("memberDailyQuestID");
			var q = r.M.DailyQuests.FirstOrDefault(x => (int)x["id"] == id) ?? throw new ApiError(300, "Invalid member daily quest ID.");
			Claim(r.M, (JObject)q, data["dailyQuests"].First(x => (int)x["id"] == (int)q["dailyQuestID"]));
			return Result(r.M);
		});
		// Starts the training to the next level for the current level's price in coin.
		AddM("member.training.submit", r =>
		{
			var t = Training(r);
			if ((bool)t["isTraining"] || TrainingLevel(t, 1) == null) throw new ApiError(300, "Training cannot be started.");
			Pay(r.M, false, (int)TrainingLevel(t, 0)["price"], 301, 301);
			t["isTraining"] = true;
			t["timeStamp"] = Fmt(Now);
			return TrainingResult(r.M, t);
		});
		// Takes the level of a training whose time is over.
		AddM("member.training.increase", r =>
		{
			var t = Training(r);
			if (!(bool)t["isTraining"] || Now < ((DateTime)t["timeStamp"]).AddSeconds((int)TrainingLevel(t, 0)["timeToTrain"])) throw new ApiError(301, "Training not finished.");
			t["level"] = (int)t["level"] + 1;
			t["isTraining"] = false;
			return TrainingResult(r.M, t);
		});
	}

	// For tests: the event (an event.data key) runs with this value from now for the given time.
	public void RunEvent(string key, float value, TimeSpan length)
	{
		lock (gate) data["events"][key] = new JObject { ["value"] = value, ["startDate"] = Now.AddMinutes(-1), ["endDate"] = Now.Add(length) };
	}

	// A successful member call adds 1 to the achievements and daily quests of its method; an achievement level reached is unlocked.
	JToken Progress(Req r, JToken result)
	{
		string method = r.Tutorial ? r.Method.Substring(0, r.Method.Length - ".tutorial".Length) : r.Method;
		var unlocked = new JArray();
		foreach (JObject a in r.M.Achievements.Where(a => (string)Master("achievements", a["achievementID"])["method"] == method))
		{
			a["value"] = (int)a["value"] + 1;
			var level = Master("achievements", a["achievementID"])["levels"].First(l => (int)l["id"] == (int)a["currentLevel"]["id"]);
			if ((bool)a["currentLevel"]["success"] || (int)a["value"] < (int)level["target"]) continue;
			a["currentLevel"]["success"] = true;
			unlocked.Add(a.DeepClone());
		}
		foreach (JObject q in r.M.DailyQuests.Where(q => (string)Master("dailyQuests", q["dailyQuestID"])["method"] == method))
		{
			q["value"] = (int)q["value"] + 1;
			q["success"] = (int)q["value"] >= (int)Master("dailyQuests", q["dailyQuestID"])["target"];
		}
		if (result is JObject o && o["unlockedAchievements"] != null)
		{
			o["unlockedAchievements"] = unlocked;
			o["member"]["achievements"] = r.M.Achievements.DeepClone();
			o["member"]["dailyQuests"] = r.M.DailyQuests.DeepClone();
		}
		return result;
	}

	JToken Master(string list, JToken id) => data[list].First(x => (int)x["id"] == (int)id);

	// A completed, unclaimed achievement level or daily quest: its reward, then claimed (301 already claimed).
	void Claim(Member m, JObject state, JToken master)
	{
		if ((bool)state["claim"]) throw new ApiError(301, "Already claimed.");
		if (!(bool)state["success"]) throw new ApiError(300, "Not completed yet.");
		Give(m, (JObject)master["reward"]);
		state["claim"] = true;
	}

	JObject Training(Req r)
	{
		int id = r.Int("memberTrainingID");
		return (JObject)r.M.Trainings.FirstOrDefault(t => (int)t["id"] == id) ?? throw new ApiError(300, "Invalid member training ID.");
	}

	JToken TrainingLevel(JToken t, int step) =>
		data["trainingLevels"].FirstOrDefault(l => (int)l["type"] == (int)t["type"] && (int)l["level"] == (int)t["level"] + step);

	JObject TrainingResult(Member m, JObject t)
	{
		var result = Result(m);
		result["member"]["training"] = t.DeepClone();
		return result;
	}
}
