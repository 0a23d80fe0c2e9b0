// Stand-in for the game server: the master data (data.json) and the look-ups and views the handlers share.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
	JObject data;
	// The master data as loaded, for a host that changes a setting while running (e.g. server.status).
	public JObject MasterData => data;
	readonly Random rng = new Random(20160101);

	static readonly DateTime Never = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	static TimeSpan clock;
	static DateTime Now => DateTime.UtcNow + clock;
	// Moves the server's clock on (energy, trainings, shop and free gacha times pass), for a host that cannot wait.
	public void AdvanceClock(TimeSpan by) => clock += by;
	static string Fmt(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

	void LoadData(string path)
	{
		if (path == null)
		{
			var dirs = new[] { AppContext.BaseDirectory, Path.GetDirectoryName(typeof(GameServer).Assembly.Location) };
			path = dirs.Select(d => Path.Combine(d ?? ".", "data.json")).FirstOrDefault(File.Exists)
				?? throw new FileNotFoundException("data.json not found beside the game server.");
		}
		data = JObject.Parse(File.ReadAllText(path));
		foreach (JObject o in (JArray)data["otherMembers"])
		{
			var m = NewMember((string)o["userID"]);
			if (o["name"] != null) CreateCharacter(m, o);
			Preset(m, o);
		}
	}

	int E(string enumName, string member) => (int)data["enums"][enumName][member];
	int P(string price) => (int)data["prices"][price];

	JObject Level(int level) => (JObject)data["levels"].FirstOrDefault(l => (int)l["level"] == level) ?? (JObject)data["levels"].Last();
	JObject Equipment(int refID) => (JObject)data["inventory"]["equipment"].FirstOrDefault(e => (int)e["id"] == refID);
	JObject Garbage(int refID) => (JObject)data["inventory"]["item"].FirstOrDefault(e => (int)e["id"] == refID);
	JObject Guardian(int refID) => (JObject)data["guardians"].FirstOrDefault(e => (int)e["id"] == refID);
	JObject SkillMaster(int refID) => (JObject)data["skills"]["skill"].Concat(data["skills"]["gemComboSkill"]).FirstOrDefault(e => (int)e["id"] == refID);
	static JObject LevelOf(JObject master, int level) => (JObject)master["levels"].FirstOrDefault(l => (int)l["level"] == level);

	IEnumerable<JObject> StageGenerals() =>
		((JObject)data["stages"]).Properties().SelectMany(side => ((JObject)side.Value).Properties())
			.SelectMany(region => region.Value["stageGenerals"]).Cast<JObject>();

	JObject StageGeneral(int id) => StageGenerals().FirstOrDefault(s => (int)s["id"] == id);
	// A daily stage listed with "days" (1 Monday .. 7 Sunday) is served once per day, as stageDailyID * 10 + day.
	IEnumerable<JObject> StageDailys() => data["stageDailys"].Cast<JObject>().SelectMany(s => s["days"].Select(day =>
	{
		var d = (JObject)s.DeepClone();
		d.Remove("days");
		d["stageDailyID"] = (int)s["stageDailyID"] * 10 + (int)day;
		d["dayOfWeek"] = (int)day;
		return d;
	}));

	JObject StageDaily(int id) => StageDailys().FirstOrDefault(s => (int)s["stageDailyID"] == id);
	// A daily stage is today's by its dayOfWeek on the server's clock, and open from its startTime to its endTime (to the second).
	bool IsToday(JObject daily) => (int)daily["dayOfWeek"] == ((int)Now.DayOfWeek + 6) % 7 + 1;
	bool IsOpen(JObject daily)
	{
		var time = new TimeSpan(Now.Hour, Now.Minute, Now.Second);
		return TimeSpan.Parse((string)daily["startTime"]) <= time && time <= TimeSpan.Parse((string)daily["endTime"]);
	}

	// Every special stage (diamond mine, barbel tower, boss) by its own key.
	JObject Special(string list, string idKey, int id) => (JObject)data[list].FirstOrDefault(s => (int)s[idKey] == id);
	IEnumerable<JObject> Specials() => new[] { "stageDiamondMines", "stageBarbelTowers", "stageBosses" }.SelectMany(l => data[l]).Cast<JObject>();

	// A stage as the client parses it: its monsters and the drop table expanded.
	JObject StageView(JObject stage)
	{
		var view = (JObject)stage.DeepClone();
		view.Remove("monsters");
		view["stageMonsters"] = data["stageMonsters"][(string)stage["monsters"]].DeepClone();
		view["items"] = data["stageItems"].DeepClone();
		return view;
	}

	JObject SpecialView(Member m, JObject stage, DateTime now)
	{
		var view = StageView(stage);
		int id = (int)stage["stageSpecialID"];
		view["startDate"] = Fmt(now.Date.AddDays(-1));
		view["endDate"] = Fmt(now.Date.AddDays(7));
		view["remainRound"] = m.SpecialRounds.TryGetValue(id, out var left) ? left : (int)stage["maxRound"];
		return view;
	}

	// The drops of one run: each entry of the drop table rolled by its chance.
	List<JObject> RollDrops()
	{
		var drops = new List<JObject>();
		foreach (var category in ((JObject)data["stageItems"]).Properties())
			foreach (JObject drop in category.Value)
				if (rng.Next(100) < (int)drop["chance"] * Math.Max(EventValue("dropRate"), 1f))
				{
					var d = (JObject)drop.DeepClone();
					d["category"] = int.Parse(category.Name);
					drops.Add(d);
				}
		return drops;
	}
}
