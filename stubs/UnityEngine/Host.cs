// Stand-in for the Unity engine's host side: EngineHost (what the Player and tests drive), Time, Debug, SceneManager and Resources.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		// A scene = one GameObject per component type, named after it (or as the scene layout names it).
		public static void RegisterScene(string name, params Type[] components) => Engine.RegisterScene(name, components);
		// One frame.
		public static void Step(float deltaTime) => Engine.Step(deltaTime);
		// Frames paced at real time until Application.Quit().
		public static void Run(float frameTime = 1f / 30f)
		{
			var sw = Stopwatch.StartNew();
			double next = 0;
			while (!Engine.quit)
			{
				Step(frameTime);
				next += frameTime;
				var wait = next - sw.Elapsed.TotalSeconds;
				if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
		}
		// Fast frames until done() or maxSeconds of game time; true when done.
		public static bool RunUntil(Func<bool> done, float maxSeconds, float frameTime = 1f / 30f)
		{
			var end = Time.time + maxSeconds;
			while (!done())
			{
				if (Time.time >= end || Engine.quit) return done();
				Step(frameTime);
				// Requests finish on real time: a frame waits for those in flight (bounded), so their answers come within a frame
				// of game time however fast the frames run or busy the machine is, not after a number of frames that varies.
				for (var sw = Stopwatch.StartNew(); WWW.pending > 0 && sw.ElapsedMilliseconds < 10000;) Thread.Sleep(1);
			}
			return true;
		}
		// Folder of the files Resources.Load reads.
		public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		internal static float levelLoadTime;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Returns deltaTime unchanged, whereas Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime => time;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float timeSinceLevelLoad => time - levelLoadTime;
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt; unscaledTime += dt;
			// dt is not capped at maximumDeltaTime here, while Unity limits deltaTime to it.
			deltaTime = dt * timeScale; time += deltaTime;
			frameCount++;
			Input.NextFrame();
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild => true;
		public static bool developerConsoleVisible { get; set; }
		static string Ctx(Object context) => context == null ? "" : " [" + context.name + "]";
		static void Out(LogType type, string text)
		{
			(type == LogType.Log || type == LogType.Warning ? Console.Out : Console.Error).WriteLine(text);
			Application.RaiseLog(text, type);
		}
		public static void Log(object message) => Out(LogType.Log, message?.ToString() ?? "Null");
		public static void Log(object message, Object context) => Out(LogType.Log, (message?.ToString() ?? "Null") + Ctx(context));
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		/// <summary>
		/// The "Warning: " prefix becomes part of the text passed to Application.RaiseLog, and
		/// LogError and LogException add theirs the same way, whereas Unity logs the bare message.
		/// </summary>
		public static void LogWarning(object message) => Out(LogType.Warning, "Warning: " + message);
		public static void LogWarning(object message, Object context) => Out(LogType.Warning, "Warning: " + message + Ctx(context));
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogError(object message) => Out(LogType.Error, "Error: " + message);
		public static void LogError(object message, Object context) => Out(LogType.Error, "Error: " + message + Ctx(context));
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => Out(LogType.Exception, "Exception: " + exception);
		public static void LogException(Exception exception, Object context) => Out(LogType.Exception, "Exception: " + exception + Ctx(context));
		public static void Assert(bool condition) { if (!condition) Out(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Out(LogType.Assert, "Assertion failed: " + message); }
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
		public static void ClearDeveloperConsole() { }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".csv" };
		static TextAsset Text(string path)
		{
			foreach (var ext in textExtensions)
			{
				var file = Path.Combine(EngineHost.ResourcesRoot, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
		// A prefab that is not written: a blank GameObject that grows the components asked of it.
		static GameObject Prefab(string path)
		{
			if (!prefabs.TryGetValue(path, out var g) || g == null) { prefabs[path] = g = GameObject.Blank(Path.GetFileName(path), 1, true); var layout = Engine.Layout(path); Engine.Add(g, layout?["add"]); Engine.Children(g, layout); }
			return g;
		}
		/// <summary>
		/// A path with no text file gives a blank prefab rather than null, which is what Unity
		/// returns for a missing resource.
		/// </summary>
		public static Object Load(string path) => (Object)Text(path) ?? Prefab(path);
		public static Object Load(string path, Type type)
		{
			if (type == typeof(TextAsset)) return Text(path);
			if (type == typeof(GameObject)) return Prefab(path);
			if (type == typeof(Object)) return Load(path);
			if (typeof(Component).IsAssignableFrom(type)) return Prefab(path).GetComponent(type);
			// Any other concrete Object type gets a fresh instance named after the path, whereas
			// Unity gives null when no such asset exists.
			if (!type.IsAbstract && typeof(Object).IsAssignableFrom(type)) { var a = (Object)Activator.CreateInstance(type); a.name = Path.GetFileName(path); return a; }
			return null;
		}
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		/// <summary>
		/// Always empty, whereas Unity loads every asset under the folder.
		/// </summary>
		public static Object[] LoadAll(string path) => new Object[0];
		public static Object[] LoadAll(string path, Type type) => (Object[])Array.CreateInstance(type, 0);
		public static T[] LoadAll<T>(string path) where T : Object => new T[0];
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
		public static void UnloadAsset(Object assetToUnload) { }
		public static Object[] FindObjectsOfTypeAll(Type type) => Object.FindObjectsOfType(type);
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindObjectsOfType<T>();
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex => Engine.SceneIndex(name);
		public bool isLoaded => true;
		public bool IsValid() => !string.IsNullOrEmpty(name);
		public GameObject[] GetRootGameObjects() => Engine.Live().Where(g => g.transform.parent == null).ToArray();
	}
	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static int sceneCount => 1;
		/// <summary>
		/// Fixed at 1, whereas Unity counts the scenes in the build settings.
		/// </summary>
		public static int sceneCountInBuildSettings => 1;
		internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
		// The scene is replaced at the end of the frame (or at the next frame when called outside the loop).
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
		/// <summary>
		/// The mode is ignored, so Additive also replaces the scene, unlike in Unity.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
		public static void LoadScene(int sceneBuildIndex) => LoadScene(Engine.SceneName(sceneBuildIndex));
		public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(Engine.SceneName(sceneBuildIndex));
	}
}
