/*
 * Each property reads or writes one PlayerPrefs key and commits on every write. Notification
 * objects are stored as JSON through Json.NET, and cut scene flags use one key per region.
 */
using Newtonsoft.Json;

// What the game keeps on the device between runs (PlayerPrefs).
public class SaveManager
{
	private const string USER_ID_KEY = PGConstants.PREF_USER_ID;
	private const string TOKEN_KEY = "SAVE_SDK_TOKEN";
	/// <summary>
	/// The region name is appended to this prefix, so Forest gives "SAVE_CUT_SCENE_Forest".
	/// </summary>
	private const string CUT_SCENE_KEY = "SAVE_CUT_SCENE_";

	public string userID
	{
		// A key that was never set reads as the empty string.
		get { return PlayerPrefsUtil.GetString(USER_ID_KEY); }
		set { PlayerPrefsUtil.SetString(USER_ID_KEY, value); PlayerPrefsUtil.Commit(); }
	}

	public string token
	{
		get { return PlayerPrefsUtil.GetString(TOKEN_KEY); }
		set { PlayerPrefsUtil.SetString(TOKEN_KEY, value); PlayerPrefsUtil.Commit(); }
	}

	public PlayerNotificationNewItem playerNewItem
	{
		// Returns null when nothing was saved. Each read deserializes a new object, so edits to it
		// reach the save only when it is assigned back.
		get { return Load<PlayerNotificationNewItem>("SAVE_PLAYER_NEW_ITEM"); }
		set { Save("SAVE_PLAYER_NEW_ITEM", value); }
	}

	public PlayerNotificationNewGuardian playerNewGuardian
	{
		get { return Load<PlayerNotificationNewGuardian>("SAVE_PLAYER_NEW_GUARDIAN"); }
		set { Save("SAVE_PLAYER_NEW_GUARDIAN", value); }
	}

	public PlayerNotificationNewSkill playerNewSkill
	{
		get { return Load<PlayerNotificationNewSkill>("SAVE_PLAYER_NEW_SKILL"); }
		set { Save("SAVE_PLAYER_NEW_SKILL", value); }
	}

	// Whether the region's comic was already shown.
	public bool GetCutSceneByRegion(RegionName regionName)
	{
		// A region that was never set reads as false.
		return PlayerPrefsUtil.GetBool(CUT_SCENE_KEY + regionName);
	}

	public void SetCutSceneByRegion(RegionName regionName, bool isShown)
	{
		PlayerPrefsUtil.SetBool(CUT_SCENE_KEY + regionName, isShown);
		PlayerPrefsUtil.Commit();
	}

	/// <summary>
	/// Blanks the user id and token rather than deleting the keys, and readers see the empty string
	/// either way.
	/// </summary>
	public void ClearUser()
	{
		PlayerPrefsUtil.SetString(USER_ID_KEY, string.Empty);
		PlayerPrefsUtil.SetString(TOKEN_KEY, string.Empty);
		PlayerPrefsUtil.Commit();
	}

	private T Load<T>(string key) where T : class
	{
		string json = PlayerPrefsUtil.GetString(key);
		// An empty stored string, whether never saved or blanked, means there is no object.
		return json == string.Empty ? null : JsonConvert.DeserializeObject<T>(json);
	}

	private void Save(string key, object value)
	{
		// Saving null writes "null", which Load turns back into null.
		PlayerPrefsUtil.SetString(key, JsonConvert.SerializeObject(value));
		PlayerPrefsUtil.Commit();
	}
}
