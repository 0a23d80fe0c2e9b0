// Stand-in for the Unity engine's device side (UnityEngine.Application, Screen, PlayerPrefs, Input, SystemInfo, Handheld):
// an Android phone without a screen; PlayerPrefs kept in a JSON file; touches and mouse set by the host or a test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum SystemLanguage { English = 10, Thai = 36, Japanese = 22, Unknown = 42 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// The stack trace argument is always empty here, whereas Unity passes the stack trace of
		/// the logging call to logMessageReceived.
		/// </summary>
		internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);
		public static string version => "1.0";
		public static string unityVersion => "5.6.0f3";
		public static string productName => "PuzzleBattle";
		public static string companyName => "PuzzleBattle";
		public static string identifier => "com.puzzlebattle.game";
		public static string bundleIdentifier => identifier;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static bool isMobilePlatform => true;
		public static bool isFocused => true;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		static string Dir(string sub) { var d = Path.Combine(Path.GetTempPath(), "puzzlebattle", sub); Directory.CreateDirectory(d); return d; }
		public static string persistentDataPath => Dir("persistent");
		public static string temporaryCachePath => Dir("cache");
		public static string dataPath => AppContext.BaseDirectory;
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
		public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
		public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
		/// <summary>
		/// Only logs the address, whereas Unity hands it to the device to open, for example in the
		/// browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit()
		{
			foreach (var g in Engine.Live()) foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) Engine.Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			Engine.quit = true;
		}
		/// <summary>
		/// Writes nothing, whereas Unity saves a PNG of the rendered frame under the given file
		/// name.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
	}

	public sealed class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
	public struct Resolution { public int width, height, refreshRate; }

	public static class Screen
	{
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		public static float dpi => 320f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != ""
			? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "puzzlebattle", "playerprefs.json");
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				try { prefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : null; }
				catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
				return prefs = prefs ?? new Dictionary<string, object>();
			}
		}
		public static void Save()
		{
			var dir = Path.GetDirectoryName(FilePath);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
		}
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteKey(string key) => Prefs.Remove(key);
		public static void DeleteAll() => Prefs.Clear();
		public static void SetInt(string key, int value) => Prefs[key] = (long)value;
		public static void SetFloat(string key, float value) => Prefs[key] = (double)value;
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) && v is double d ? (float)d : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2 }

	// No touches, mouse or keys unless the host or a test sets them (SetTouches, SetMouse, SetKey); Down/Up are edges between frames.
	public static class Input
	{
		static Touch[] touchList = new Touch[0];
		static bool[] mouseSet = new bool[3], mouse = new bool[3], mousePrev = new bool[3];
		static HashSet<KeyCode> keysSet = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), keysPrev = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool touchSupported => true;
		public static Vector3 acceleration => Vector3.zero;
		public static DeviceOrientation deviceOrientation => DeviceOrientation.Portrait;
		public static int touchCount => touchList.Length;
		public static Touch[] touches => (Touch[])touchList.Clone();
		public static Touch GetTouch(int index) => touchList[index];
		public static bool GetMouseButton(int button) => mouse[button];
		public static bool GetMouseButtonDown(int button) => mouse[button] && !mousePrev[button];
		public static bool GetMouseButtonUp(int button) => !mouse[button] && mousePrev[button];
		public static bool anyKey => keys.Count > 0 || mouse.Any(b => b) || touchList.Length > 0;
		public static bool anyKeyDown => keys.Except(keysPrev).Any() || Enumerable.Range(0, 3).Any(GetMouseButtonDown);
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !keysPrev.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && keysPrev.Contains(key);
		public static bool GetKey(string name) => GetKey(ParseKey(name));
		public static bool GetKeyDown(string name) => GetKeyDown(ParseKey(name));
		public static bool GetKeyUp(string name) => GetKeyUp(ParseKey(name));
		/// <summary>
		/// Names are matched case-insensitively against the enum member names, such as "a" or
		/// "space", and an unknown name gives KeyCode.None and so false. Unity uses its own key
		/// names, such as "left shift", and throws ArgumentException for an unknown one.
		/// </summary>
		static KeyCode ParseKey(string name) => Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
		/// <summary>
		/// Every axis reads 0 and every button reads false, whatever the name. Unity reads the axes
		/// and buttons set up in its Input Manager and throws ArgumentException for a name that is
		/// not set up.
		/// </summary>
		public static float GetAxis(string axisName) => 0f;
		public static bool GetButton(string buttonName) => false;
		public static bool GetButtonDown(string buttonName) => false;

		// For the host and tests: the touches seen from the next frame on (empty: none).
		public static void SetTouches(params Touch[] touches) => touchList = touches ?? new Touch[0];
		// For the host and tests: the pointer position and the state of a mouse button (0 = left), seen from the next frame on.
		public static void SetMouse(Vector3 position, bool pressed, int button = 0) { mousePosition = position; mouseSet[button] = pressed; }
		public static void SetKey(KeyCode key, bool pressed) { if (pressed) keysSet.Add(key); else keysSet.Remove(key); }
		// At each frame start the state set so far becomes this frame's; the last frame's is kept for Down/Up.
		internal static void NextFrame()
		{
			mousePrev = mouse; mouse = (bool[])mouseSet.Clone();
			keysPrev = keys; keys = new HashSet<KeyCode>(keysSet);
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
		public static int antiAliasing { get; set; }
		public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 3;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => level = index;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("DEVICE_ID") is string d && d != "" ? d : "device-" + Environment.MachineName.ToLowerInvariant();
		public static string deviceModel => "Stand-in Phone";
		public static string deviceName => Environment.MachineName;
		public static string operatingSystem => "Android OS 7.0 / API-24";
		public static int systemMemorySize => 4096;
		public static int graphicsMemorySize => 1024;
		public static string graphicsDeviceName => "None";
		public static int processorCount => Environment.ProcessorCount;
	}

	public static class Handheld
	{
		/// <summary>
		/// These do nothing. On a device, Unity vibrates, shows or hides the activity spinner, and
		/// plays the movie full screen.
		/// </summary>
		public static void Vibrate() { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
		public static void PlayFullScreenMovie(string path) { }
	}
}
