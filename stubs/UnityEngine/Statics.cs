// Stand-in for Unity's static services: Time, Input, Screen, Application, PlayerPrefs, SystemInfo, Debug, LayerMask, Resources, SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += dt;
			frameCount++;
		}
		internal static void Reset() { deltaTime = time = realtimeSinceStartup = timeSinceLevelLoad = 0f; timeScale = 1f; frameCount = 0; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304,
		Mouse0 = 323, Mouse1, Mouse2
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Held keys and buttons are set by the host; the down/up flags last one frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool anyKeyDown => down.Count > 0;
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

		// Host side: hold or let go a key (KeyCode.Mouse0 is the left button).
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		// Host side: the touches of the coming frames.
		public static void SetTouches(params Touch[] current) => touches = current;
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { held.Clear(); EndFrame(); touches = new Touch[0]; mousePosition = acceleration = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public static class SystemInfo
	{
		public static bool supportsAccelerometer => false;
	}

	public static class Application
	{
		static string dataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		public static int targetFrameRate { get; set; } = -1;
		// A folder that exists; the host or a test may point it elsewhere.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set => dataPath = value;
		}
	}

	// Kept in a file in persistentDataPath, so values survive a restart.
	public static class PlayerPrefs
	{
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
		static Dictionary<string, int> Read()
		{
			var d = new Dictionary<string, int>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int i = line.LastIndexOf('=');
					if (i > 0 && int.TryParse(line.Substring(i + 1), out int v)) d[line.Substring(0, i)] = v;
				}
			return d;
		}
		public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value)
		{
			var d = Read();
			d[key] = value;
			var lines = new List<string>();
			foreach (var kv in d) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Debug
	{
		public static void LogWarning(object message) => System.Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => System.Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => System.Console.Error.WriteLine("Exception: " + exception);
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		// Each layer name gets a stable number: the built-in ones as in Unity, others from 8 on in the order first asked.
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			if (i < 0) { names.Add(layerName); i = names.Count - 1; }
			return i;
		}
	}

	public static class Resources
	{
		public static Object Load(string path) => EngineHost.resources.TryGetValue(path, out GameObject go) ? go : null;
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}
	public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static int sceneCountInBuildSettings => EngineHost.scenes.Count;
		// Loads at the end of the current frame: every object not kept by DontDestroyOnLoad is destroyed.
		public static void LoadScene(int sceneBuildIndex) => EngineHost.pendingScene = sceneBuildIndex;
	}
}
