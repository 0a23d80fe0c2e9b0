using System.Linq;
using UnityEngine;

// The daily login rewards, Resources/Data/DailyLogin: [{"dayOfMonth", "reward": {"type", "refID", "value", ...}}, ...] (the server's list).
public class DailyLoginDataPaser
{
	public const string DAILY_LOGIN_DATA_PATH = "Data/DailyLogin";

	/// <summary>
	/// Replaces the container's data with the bundled list. List order decides which thumb each day
	/// fills, and a missing resource throws.
	/// </summary>
	public static void GetDailyLoginData ()
	{
		JSONObject json = new JSONObject (Resources.Load<TextAsset> (DAILY_LOGIN_DATA_PATH).text);
		Singleton<DailyLoginModelContainer>.Instance.SetData (json.GetJsonObjectList ().Select (day =>
			new DailyLoginData (day ["dayOfMonth"].GetAsInteger (), RewardParserHelper.GetReward (day ["reward"]))).ToList ());
	}
}
