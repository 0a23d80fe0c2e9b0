// Boots the game once for all tests, as the README's start does: the server stand-in on a free port of this
// machine (found through GAME_SERVER_PORT), then Player's start, which opens Splash.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public sealed class GameFixture : IDisposable
{
	public readonly GameServerHost Server;

	public GameFixture()
	{
		// Port 0 lets the system pick a free port. The listener is stopped so the server can bind
		// it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// Set before the server and the game start, so both read it.
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
		// A new prefs file each run, so no saved sign-in or settings carry over from earlier runs.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".prefs"));
		Server = GameServerHost.Start(port);
		Program.Start();
	}

	// The signed-in member as the server stand-in holds it now (member.data's "member").
	public Newtonsoft.Json.Linq.JToken ServerMember()
	{
		// Asked of the server directly, not through the game's own requests.
		return Server.Server.Answer("/api/10000/member.data", "memberID=" + Main.GameManager.player.memberID + "&authToken=" + Main.GameManager.authToken)["result"]["member"];
	}

	// Those fields of the server's member, to see whether something changed them.
	public string ServerWealth(params string[] keys)
	{
		Newtonsoft.Json.Linq.JToken member = ServerMember();
		// One string to compare before and after: coin 120 and diamond 5 give "120|5".
		return string.Join("|", Array.ConvertAll(keys, key => member[key].ToString()));
	}

	// Runs frames until the condition holds; false when it doesn't within the game-time bound.
	public static bool RunUntil(Func<bool> done, float maxSeconds = 60f)
	{
		return EngineHost.RunUntil(done, maxSeconds);
	}

	// Brings the game to Home signed in as the DraneMex user: a running battle is left first, as its Home button does;
	// already signed in as them, a fresh Home (what the last test left open there, dialogs and panels, goes with the old
	// scene); signed in as another, a logout as Settings does; then the Login scene as a player goes through it.
	public static void SignIn(string userID)
	{
		LeaveBattle();
		// Another member's saved user ID means a logout first. With no player, a full login
		// follows, which must reach Home.
		if (Singleton<SaveManager>.Instance.userID != userID)
		{
			SignOut();
		}
		if (Main.GameManager.player == null)
		{
			Assert.Equal(GameManager.Scene.Home, LogIn(userID));
		}
		else
		{
			Main.GameManager.ChangeScene(GameManager.Scene.Home);
		}
		Assert.True(RunUntil(() => HomeSceneController.Instance != null && HomeSceneController.Instance.gameObject.activeInHierarchy, 30f), "Home did not open.");
		// A second of frames for Home to settle.
		RunUntil(() => false, 1f);
	}

	// Logs out as Settings does (AuthenticationManager.Logout), when signed in (a running battle left first).
	public static void SignOut()
	{
		LeaveBattle();
		if (Main.GameManager.player != null)
		{
			Main.AuthenticationManager.Logout();
		}
	}

	// A running battle is left as its Home button does (GamePlayController.QuitToHome).
	private static void LeaveBattle()
	{
		if (Main.GameManager.player != null && Main.GameManager.onScene == GameManager.Scene.Game && GamePlayController.Instance != null)
		{
			GamePlayController.Instance.QuitToHome();
			RunUntil(() => Main.GameManager.onScene != GameManager.Scene.Game, 10f);
		}
	}

	// From wherever the game is (not signed in): the Login scene, the DraneMex user set, the terms and privacy boxes ticked,
	// tap to start, frames until the member's data is loaded and Login is left (or not: a refused sign-in), the start button
	// once the Loading scene has the asset bundles. The scene reached.
	public static GameManager.Scene LogIn(string userID)
	{
		Assert.True(RunUntil(() => Main.GameManager.onScene == GameManager.Scene.Login && LoginSceneController.Instance != null
			&& LoginSceneController.Instance.tapToStart.activeSelf && UIEventListener.Get(LoginSceneController.Instance.tapToStart).onClick != null, 60f), "Login did not open.");
		// Set before the tap, which starts the sign-in.
		Environment.SetEnvironmentVariable("DRANEMEX_USER_ID", userID);
		LoginSceneController login = LoginSceneController.Instance;
		// Tapped only when unticked, since a tap on a ticked box would untick it.
		if (!login.isAcceptTerm) Tap(login.termCheckBox);
		if (!login.isAcceptPrivacy) Tap(login.privacyCheckBox);
		Tap(login.tapToStart);
		// Not asserted: a refused sign-in stays at Login, and callers check the returned scene.
		RunUntil(() => Main.GameManager.onScene != GameManager.Scene.Login, 60f);
		// Loading is only passed through on some sign-ins.
		if (Main.GameManager.onScene == GameManager.Scene.Loading)
		{
			AssetBundleManageUI loading = UnityEngine.Object.FindObjectOfType<AssetBundleManageUI>();
			Assert.True(RunUntil(() => loading.startBtn.activeSelf && UIEventListener.Get(loading.startBtn).onClick != null, 30f), "The asset bundles did not load.");
			Tap(loading.startBtn);
		}
		RunUntil(() => false, 1f);
		return Main.GameManager.onScene;
	}

	// The dialog shown last (AlertDialog, on the UI root), or null.
	public static AlertDialog LastDialog()
	{
		AlertDialog[] dialogs = UnityEngine.Object.FindObjectsOfType<AlertDialog>();
		return dialogs.Length > 0 ? dialogs[dialogs.Length - 1] : null;
	}

	// A tap on the button, as NGUI sends it: OnClick to each of its scripts.
	public static void Tap(GameObject button)
	{
		// No frames run here; callers wait for the effect themselves.
		UICamera.Notify(button, "OnClick", null);
	}

	public void Dispose()
	{
		Server.Stop();
	}
}

/// <summary>
/// One GameFixture for every class in the "Game" collection. xUnit runs that collection's tests one
/// at a time.
/// </summary>
[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
