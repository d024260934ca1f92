// Stand-in for Unity's engine: Application (platform, save path, OpenURL, LoadLevelAsync), AsyncOperation,
// Time, Debug (to standard output) and Handheld.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3,
		WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner-game");
				return dir;
			}
		}

		public static void OpenURL(string url) => Console.WriteLine("[url] " + url);

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			var op = new AsyncOperation(levelName);
			EngineLoop.s_pendingLoad = op;
			return op;
		}
	}

	// Progress 0, 0.3, 0.6, 0.9 on the frames after the call, then done; the scene loads at the end of that frame.
	public class AsyncOperation
	{
		internal readonly string m_scene;
		int m_steps;

		internal AsyncOperation(string scene) { m_scene = scene; }

		public bool isDone => m_steps >= 4;
		public float progress => m_steps >= 4 ? 1f : m_steps * 0.3f;

		internal void Advance() { m_steps++; }
	}

	public static class Time
	{
		static float s_timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float timeScale { get => s_timeScale; set => s_timeScale = value < 0f ? 0f : value; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
		public static void LogError(object message) => Console.WriteLine("[error] " + message);
		public static void LogException(Exception exception) => Console.WriteLine("[error] " + exception);
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.WriteLine("[vibrate]");
	}
}
