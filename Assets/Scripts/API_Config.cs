/*
 * Builds server URLs from the GAME_SERVER_HOST and GAME_SERVER_PORT environment variables. The
 * default host or port is used when a variable is missing or empty. The API base URL is computed
 * once and cached in a static field shared by all instances, while the bundle URL is rebuilt on
 * every read.
 */
using System;
using UnityEngine;

// Where the game server is: GAME_SERVER_HOST / GAME_SERVER_PORT (defaults 127.0.0.1:8008).
public class API_Config : MonoBehaviour
{
	public const string DEFAULT_HOST = "127.0.0.1";
	public const string DEFAULT_PORT = "8008";

	private static string baseUrl;

	// e.g. "http://127.0.0.1:8008/api/10000/"
	public string serverUrl
	{
		get
		{
			if (baseUrl == null)
			{
				LoadDefaultValue();
			}
			return baseUrl;
		}
	}

	// e.g. "http://127.0.0.1:8008/asset_bundle/"
	public string bundleUrl
	{
		get { return ServerAddress() + "/asset_bundle/"; }
	}

	public static void LoadDefaultValue()
	{
		baseUrl = ServerAddress() + "/api/" + PGConstants.API_VERSION + "/";
	}

	private static string ServerAddress()
	{
		return "http://" + Setting("GAME_SERVER_HOST", DEFAULT_HOST) + ":" + Setting("GAME_SERVER_PORT", DEFAULT_PORT);
	}

	private static string Setting(string name, string defaultValue)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? defaultValue : value;
	}
}
