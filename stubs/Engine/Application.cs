// Plain stand-ins for the engine's Application, Screen, Time, Random and Debug (UnityEngine 4.x API): not the real engine.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>Values follow the engine's enum.</summary>
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2,
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>
	/// platform, isEditor and persistentDataPath are settings of the stand-in (set them from a test or the host);
	/// defaults: LinuxPlayer, false, &lt;system temp&gt;/game-persistent-data (created when read); internetReachability
	/// likewise (default ReachableViaLocalAreaNetwork).
	/// </summary>
	public static class Application
	{
		private static string dataPath;

		public static RuntimePlatform platform { get; set; }
		public static bool isEditor { get; set; }
		public static string loadedLevelName { get; internal set; }
		public static NetworkReachability internetReachability { get; set; }

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		internal static string DefaultPersistentDataPath
		{
			get { return Path.Combine(Path.GetTempPath(), "game-persistent-data"); }
		}

		static Application()
		{
			ResetSettings();
		}

		internal static void ResetSettings()
		{
			platform = RuntimePlatform.LinuxPlayer;
			isEditor = false;
			dataPath = DefaultPersistentDataPath;
			loadedLevelName = "";
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary>
		/// Records the level's name and destroys the current scene's objects (those kept by DontDestroyOnLoad
		/// stay); scenes are not written, so nothing is loaded. Asked for inside a frame, it happens at its end.
		/// </summary>
		public static void LoadLevel(string name)
		{
			World.LoadLevel(name);
		}

		/// <summary>Ends the loop: EngineHost.HasQuit turns true and no more frames run.</summary>
		public static void Quit()
		{
			EngineHost.HasQuit = true;
		}
	}

	/// <summary>The screen's size in pixels, a setting of the stand-in (default 1280 x 720).</summary>
	public static class Screen
	{
		internal const int DefaultWidth = 1280;
		internal const int DefaultHeight = 720;

		public static int width { get; set; } = DefaultWidth;
		public static int height { get; set; } = DefaultHeight;

		/// <summary>Kept only; the stand-in's screen never sleeps.</summary>
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	/// <summary>Set by the frame loop.</summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }

	}

	/// <summary>The engine's random numbers; seeded through seed (the 4.x API).</summary>
	public static class Random
	{
		private static int currentSeed = Environment.TickCount;
		private static System.Random rng = new System.Random(currentSeed);

		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				rng = new System.Random(value);
			}
		}

		/// <summary>min to max, both inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (rng.Next(0, (1 << 24) + 1) / (float)(1 << 24));
		}

		/// <summary>min inclusive, max exclusive (min when max is not above it).</summary>
		public static int Range(int min, int max)
		{
			return max > min ? rng.Next(min, max) : min;
		}
	}

	/// <summary>Writes to the console unless EngineHost.LogToConsole is false.</summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			if (EngineHost.LogToConsole)
				Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			if (EngineHost.LogToConsole)
				Console.Error.WriteLine("Error: " + message);
		}
	}
}
