// The start: it does the engine host's part and no more. It creates the object tagged "Main" with the managers
// that Main.Init looks up, tells the engine stand-in which controllers each scene holds, loads Splash and runs
// the frame loop until the game quits.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	// Main.cs: every manager that Main.Init takes from the object tagged "Main".
	public static readonly Type[] MainManagers =
	{
		typeof(GameManager), typeof(PG_TimeManager), typeof(SoundManager), typeof(NetworkManager), typeof(API_Config),
		typeof(AuthenticationManager), typeof(PlayerManager), typeof(InventoryManager), typeof(GuardianManager),
		typeof(StageManager), typeof(EnemyManager), typeof(ElementManager), typeof(SkillManager), typeof(TrainningManager),
		typeof(NewsManager), typeof(AchievementManager), typeof(DailyQuestManager), typeof(AssetBundleManager),
		typeof(InAppPurchaseManager), typeof(FriendManager), typeof(TutorialManager), typeof(NotificationManager),
		typeof(FacebookManager), typeof(AnalyticManager), typeof(LocalnotificationManager), typeof(EventManager)
	};

	public static void Main(string[] args)
	{
		Start();
		EngineHost.Run();
	}

	// Builds the Main object and the scenes, then opens Splash.
	public static void Start()
	{
		RegisterScenes();
		GameObject main = new GameObject("Main");
		main.SetActive(false);
		main.tag = "Main";
		foreach (Type manager in MainManagers)
		{
			main.AddComponent(manager);
		}
		main.SetActive(true);
		SceneManager.LoadScene("Splash");
	}

	// Each scene by the name GameManager.Scene gives it, with the controllers it holds.
	public static void RegisterScenes()
	{
		Scene("Splash", typeof(SplashSceneController));
		Scene("Login", typeof(LoginSceneController));
		Scene("Loading", typeof(AssetBundleManageUI), typeof(LoadingSceneController));
		Scene("CreateNew", typeof(CreaterCtrl));
		Scene("Home", typeof(HomeSceneController), typeof(StatusBar), typeof(TimeCounter), typeof(HotTopicManager), typeof(InboxManager), typeof(InAppPurchaseController), typeof(HomeSceneLoadAPI), typeof(FriendCodeController), typeof(ItemCodeController), typeof(NotificationButton), typeof(EventController), typeof(ServerMessageController));
		Scene("World", typeof(WorldManage), typeof(StatusBar));
		Scene("Game", typeof(GamePlayController), typeof(StatusBar), typeof(ServerMessageController));
		Scene("Guardians", typeof(GuardianSceneController), typeof(StatusBar), typeof(HelpButton));
		Scene("Status", typeof(StatusManage), typeof(StatusBar), typeof(HelpButton));
		Scene("Inventory", typeof(RevolutionInventoryController), typeof(StatusBar), typeof(HelpButton));
		Scene("Skill", typeof(SkillSceneController), typeof(StatusBar));
		Scene("Training", typeof(TrainingSceneController), typeof(StatusBar), typeof(HelpButton));
		Scene("Shop", typeof(ShopController), typeof(StatusBar), typeof(ShopTimeManager), typeof(ShopRefreshTimer));
		Scene("Friends", typeof(FriendController), typeof(StatusBar));
		Scene("Social", typeof(SocialSceneController), typeof(StatusBar), typeof(FriendListManager), typeof(AddFriendManager));
	}

	// Every scene has the NGUI root beside its controllers.
	private static void Scene(string name, params Type[] controllers)
	{
		Type[] objects = new Type[controllers.Length + 1];
		objects[0] = typeof(UIRoot);
		controllers.CopyTo(objects, 1);
		EngineHost.RegisterScene(name, objects);
	}
}
