/*
 * Static service locator that, on first access to any member, finds the scene object tagged "Main"
 * and keeps it across scene loads. It then caches each manager component found on that object in a
 * property only Main can set. Every manager must already be attached to that object. A missing
 * component logs an error and pauses the editor via Debug.Break, and the null result is still
 * stored.
 */
using UnityEngine;

public static class Main
{
    /// <summary>
    /// The static constructor runs Init once, before the first use of any member of Main, so
    /// callers need no explicit setup. Init is public, and calling it again repeats every lookup.
    /// </summary>
    static Main()
    {
        Init();
    }

    public static GameManager GameManager { get; private set; }

    public static PG_TimeManager PG_TimeManager { get; private set; }

    public static SoundManager SoundManager { get; private set; }

	public static NetworkManager NetworkManager { get; private set; }

    public static API_Config API_Config { get; private set; }
    
    public static AuthenticationManager AuthenticationManager { get; private set; }
    
    public static PlayerManager PlayerManager { get; private set; }
    
    public static InventoryManager InventoryManager { get; private set; }
    
    public static GuardianManager GuardianManager { get; private set; }
    
    public static StageManager StageManager { get; private set; }
    
    public static EnemyManager EnemyManager { get; private set; }

    public static ElementManager ElementManager { get; private set; }
    
    public static SkillManager SkillManager { get; private set; }
    
    public static TrainningManager TrainningManager { get; private set; }

	public static NewsManager NewsManager { get; private set; }
	
	public static AchievementManager AchievementManager { get; private set; }

	public static DailyQuestManager DailyQuestManager { get; private set; }

    public static AssetBundleManager AssetBundleManager { get; private set; }

    public static InAppPurchaseManager InAppPurchaseManager { get; private set; }

    public static FriendManager FriendManager { get; private set; }

    public static TutorialManager TutorialManager { get; private set; }

    public static NotificationManager NotificationManager { get; private set; }
    
	public static FacebookManager FacebookManager { get; private set; }

	public static AnalyticManager AnalyticManager { get; private set; }

	public static LocalnotificationManager LocalnotificationManager { get; private set; }

	public static EventManager EventManager { get; private set; }

    public static GameObject MainGameObject { get; private set; }

    public static void Init()
    {
        MainGameObject = SafeFindWithTag("Main");
        // Marks the root object so the managers on it survive scene changes.
        Object.DontDestroyOnLoad(MainGameObject);

        // Each property is passed only to fix T for Add; its current value, null at this point, is
        // ignored.
        GameManager = Add(GameManager);
        PG_TimeManager = Add(PG_TimeManager);
        SoundManager = Add(SoundManager);
		NetworkManager = Add(NetworkManager);
		API_Config = Add(API_Config);
		AuthenticationManager = Add(AuthenticationManager);
		PlayerManager = Add(PlayerManager);
		InventoryManager = Add(InventoryManager);
		GuardianManager = Add(GuardianManager);
		StageManager = Add(StageManager);
		EnemyManager = Add(EnemyManager);
		ElementManager = Add(ElementManager);
		SkillManager = Add(SkillManager);
		TrainningManager = Add(TrainningManager);
		NewsManager = Add(NewsManager);
		AchievementManager = Add(AchievementManager);
		DailyQuestManager = Add(DailyQuestManager);
        AssetBundleManager = Add(AssetBundleManager);
        InAppPurchaseManager = Add(InAppPurchaseManager);
		FriendManager = Add (FriendManager);
        TutorialManager = Add(TutorialManager);
        NotificationManager = Add(NotificationManager);
		FacebookManager = Add(FacebookManager);
		AnalyticManager = Add(AnalyticManager);
		LocalnotificationManager = Add(LocalnotificationManager);
		EventManager = Add (EventManager);
    }



    private static GameObject SafeFindWithTag(string tag)
    {
        var result = GameObject.FindWithTag(tag);

        // On failure the error is logged and play is paused, but the null result is still returned
        // to the caller.
        if (result.IsNull())
        {
            ErrorBreak("[Main]: GameObject of tag `" + tag + "` was not found!");
        }

        return result;
    }

    private static void ErrorBreak(string msg)
    {
        Debug.LogError(msg);
        Debug.Break();
    }

    private static T SafeGetComponent<T>(GameObject from) where T : Component
    {
        var result = from.GetComponent<T>();

        if (result.IsNull())
        {
            ErrorBreak("[Main]: Component `" + typeof(T) + "` was not found in the GameObject `" + from.name);
        }

        return result;
    }

    private static T SafeGetComponent<T>() where T : Component
    {
        return SafeGetComponent<T>(MainGameObject);
    }

	/// <summary>
	/// Returns the component of type T on MainGameObject; the argument serves only to infer T.
	/// MainGameObject must already be set, which Init does first.
	/// </summary>
	public static T Add<T>(T member) where T : Component
	{
		var result = SafeGetComponent<T>();
		Object.DontDestroyOnLoad(result);
		return result;
	}

	public static void Ping(GameObject go) {

	}

	public static void Ping() {

	}
}
