// Stand-in for the game server: sign-in, time and the master-data methods (served from data.json).
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class GameServer
{
	void AddDataMethods()
	{
		Add("member.login", MemberLogin);
		Add("time.sync", r => new JObject { ["timeStamp"] = Fmt(Now) });
		Add("server.status.data", r =>
		{
			r.Str("osType");
			var s = data["server"];
			return new JObject { ["server"] = new JObject { ["status"] = s["status"] }, ["client"] = new JObject { ["appVersion"] = s["appVersion"], ["storeUrl"] = s["storeUrl"] } };
		});
		Add("guardian.data", r => new JObject { ["guardians"] = data["guardians"].DeepClone() });
		Add("monster.data", r => new JObject { ["monsters"] = data["monsters"].DeepClone() });
		Add("skill.data", r => data["skills"].DeepClone());
		Add("inventory.data", r => data["inventory"].DeepClone());
		Add("member.level.data", r => new JObject { ["levels"] = data["levels"].DeepClone() });
		Add("news.data", r => new JObject { ["news"] = data["news"].DeepClone() });
		Add("iap.data", r => data["iap"].DeepClone());
		Add("stage.daily.data", r => new JObject { ["stageDailys"] = new JArray(StageDailys().Select(StageView)) });
		Add("stage.data", r =>
		{
			var stages = (JObject)data["stages"].DeepClone();
			foreach (var region in stages.Properties().SelectMany(side => ((JObject)side.Value).Properties()))
				region.Value["stageGenerals"] = new JArray(region.Value["stageGenerals"].Cast<JObject>().Select(StageView));
			return stages;
		});
	}

	// userID, sdkToken, nonce (missing: 300); an empty sdkToken fails verification (301); a banned member gets 302 with the ban.
	JToken MemberLogin(Req r)
	{
		r.FormCode = 300;
		var userID = r.Str("userID");
		var sdkToken = r.Str("sdkToken");
		r.Str("nonce");
		if (userID == "" || sdkToken == "") throw new ApiError(301, "Sign-in token verification failed.");
		var m = ByUserID(userID);
		if (m?.Ban != null)
		{
			r.Code = 302;
			return m.Ban.DeepClone();
		}
		bool isNew = m == null;
		m ??= NewMember(userID);
		m.LoginCount++;
		m.Token = "auth-" + m.Id + "-" + m.LoginCount;
		return new JObject { ["memberID"] = m.Id, ["isRegister"] = isNew, ["authToken"] = m.Token };
	}
}
