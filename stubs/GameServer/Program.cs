// Stand-in for the game server: the entry point (runs until killed) and GameServerHost, the in-process start/stop for tests.
using System;
using System.Threading;

public static class ServerProgram
{
	public static void Main(string[] args)
	{
		int port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out var p) ? p : 8008;
		var host = GameServerHost.Start(port);
		Console.WriteLine("Game server stand-in listening on " + host.BaseUrl);
		var stop = new ManualResetEventSlim();
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
		AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
		stop.Wait();
		host.Stop();
	}
}

public sealed class GameServerHost : IDisposable
{
	public GameServer Server { get; }
	public int Port => Server.Port;
	public string BaseUrl => "http://127.0.0.1:" + Port + "/api/10000/";

	GameServerHost(GameServer server) { Server = server; }

	// Starts a server on 127.0.0.1:port with its own in-memory members; dataPath defaults to data.json beside the assembly.
	public static GameServerHost Start(int port, string dataPath = null)
	{
		var server = new GameServer(port, dataPath);
		server.Start();
		return new GameServerHost(server);
	}

	public void Stop() => Server.Stop();

	public void Dispose() => Stop();
}
