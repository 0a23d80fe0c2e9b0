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
		EngineHost.RegisterScene("Splash", typeof(SplashSceneController));
		EngineHost.RegisterScene("Login", typeof(LoginSceneController));
		EngineHost.RegisterScene("Loading", typeof(AssetBundleManageUI));
		EngineHost.RegisterScene("CreateNew", typeof(CreaterCtrl));
		EngineHost.RegisterScene("Home", typeof(HomeSceneController), typeof(InboxManager), typeof(InAppPurchaseController));
		EngineHost.RegisterScene("World", typeof(WorldManage));
		EngineHost.RegisterScene("Game", typeof(GamePlayController));
		EngineHost.RegisterScene("Guardians", typeof(GuardianSceneController));
		EngineHost.RegisterScene("Status", typeof(StatusManage));
		EngineHost.RegisterScene("Inventory", typeof(RevolutionInventoryController));
		EngineHost.RegisterScene("Skill", typeof(SkillSceneController));
		EngineHost.RegisterScene("Training", typeof(TrainingSceneController));
		EngineHost.RegisterScene("Shop", typeof(ShopController));
		EngineHost.RegisterScene("Friends", typeof(FriendController));
	}
}
