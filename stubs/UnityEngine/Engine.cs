// A stand-in for Unity's engine (UnityEngine), not Unity: application, time, input, screen, resources, logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, Space, Return, Escape, A, D, E, S, W, Joystick1Button7 }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static void LoadLevel(int index) => Host.pendingLoad = index;
		public static void LoadLevel(string name) => Host.pendingLoad = Host.LevelIndex(name);
		public static void LoadLevelAdditive(string name) => Host.pendingAdditive.Add(Host.LevelIndex(name));
		public static void Quit() => Host.quitRequested = true;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280 by 720 here, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static bool showCursor;
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> held = new Dictionary<string, float>();
		internal static readonly Dictionary<string, int> heldSince = new Dictionary<string, int>();
		internal static readonly Dictionary<KeyCode, int> keyFrame = new Dictionary<KeyCode, int>();

		public static bool GetButton(string name) => held.ContainsKey(name);
		public static bool GetButtonDown(string name) => heldSince.TryGetValue(name, out int frame) && frame == Host.frame;
		/// <summary>
		/// Returns the held value at once, unlike Unity, which smooths keyboard axes toward it over
		/// time.
		/// </summary>
		public static float GetAxis(string name) => held.TryGetValue(name, out float value) ? value : 0f;
		public static bool GetKeyDown(KeyCode key) => keyFrame.TryGetValue(key, out int frame) && frame == Host.frame;
		public static bool anyKey => held.Count > 0 || keyFrame.ContainsValue(Host.frame);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		/// <summary>
		/// Both DrawLine overloads draw nothing here, unlike Unity, which shows the line in the
		/// Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object asset)) return asset;
			if (prefabBuilders.TryGetValue(path, out Func<GameObject> build))
			{
				Host.buildingAsset = true;
				try { asset = build(); }
				finally { Host.buildingAsset = false; }
			}
			else if (File.Exists(Path.Combine(folder, path + ".png")))
			{
				// A PNG's width and height stand big-endian at bytes 16 and 20 (its IHDR chunk).
				byte[] head = File.ReadAllBytes(Path.Combine(folder, path + ".png")).Take(24).ToArray();
				asset = new Texture2D((head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19], (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23]) { name = Path.GetFileName(path) };
			}
			loaded[path] = asset;
			return asset;
		}
	}
}
