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
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".prefs"));
		Server = GameServerHost.Start(port);
		Program.Start();
	}

	// Runs frames until the condition holds; false when it doesn't within the game-time bound.
	public static bool RunUntil(Func<bool> done, float maxSeconds = 60f)
	{
		return EngineHost.RunUntil(done, maxSeconds);
	}

	public void Dispose()
	{
		Server.Stop();
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
