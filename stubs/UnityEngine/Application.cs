// Stand-in for the Unity engine's static services: Application, Debug, PlayerPrefs, Screen, Time,
// Input, GUI, SystemInfo, Resources, SceneManager and the Android plug-in bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>Raised for the logs of the main thread only.</summary>
		public static event LogCallback logMessageReceived;

		public static RuntimePlatform platform { get { return Engine.platform; } }

		public static NetworkReachability internetReachability { get { return Engine.reachability; } }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath { get { return Directory.GetCurrentDirectory(); } }

		public static void OpenURL(string url)
		{
			// Only prints the address in this stub; Unity opens it in the browser.
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit()
		{
			Engine.Quit();
		}

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			Console.WriteLine("[" + type + "] " + condition);
			LogCallback handlers = logMessageReceived;
			if (handlers != null && Environment.CurrentManagedThreadId == Engine.mainThread) handlers(condition, stackTrace, type);
		}

		internal static void ClearLogHandlers()
		{
			logMessageReceived = null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(Convert.ToString(message), "", LogType.Log); }

		public static void LogWarning(object message) { Application.Log(Convert.ToString(message), "", LogType.Warning); }

		public static void LogError(object message) { Application.Log(Convert.ToString(message), "", LogType.Error); }

		public static void LogException(Exception exception)
		{
			Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
		}
	}

	/// <summary>Kept as JSON in persistentDataPath, written on each Set.</summary>
	public static class PlayerPrefs
	{
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, string> Read()
		{
			return File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
				: new Dictionary<string, string>();
		}

		private static void Write(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
		}

		public static bool HasKey(string key) { return Read().ContainsKey(key); }

		public static int GetInt(string key)
		{
			string v;
			int i;
			return Read().TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0;
		}

		public static string GetString(string key)
		{
			string v;
			return Read().TryGetValue(key, out v) ? v : "";
		}

		/// <summary>
		/// Each Set rewrites the JSON file at once in this stub; Unity keeps changes in memory
		/// until PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Write(key, value.ToString()); }

		public static void SetString(string key, string value) { Write(key, value); }
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets()
		{
			// Unloads nothing and reports done in this stub; Unity frees unused assets
			// asynchronously.
			return new AsyncOperation { progress = 1, isDone = true };
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	public static class Screen
	{
		public static int width { get { return Engine.screenWidth; } }

		public static int height { get { return Engine.screenHeight; } }
	}

	public static class Time
	{
		/// <summary>
		/// Always the fixed step in this stub; Unity gives the time the last frame actually took.
		/// </summary>
		public static float deltaTime { get { return Engine.FixedStep; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static int touchCount { get { return Engine.touches.Length; } }

		public static Touch[] touches { get { return Engine.touches; } }

		public static Touch GetTouch(int index) { return Engine.touches[index]; }

		/// <summary>
		/// Only the left button (0) can be down in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }

		public static Vector3 mousePosition { get { return Engine.mousePosition; } }
	}

	public class GUISkin : Object
	{
	}

	public static class GUI
	{
		/// <summary>True in the frame in which the host presses the button of that text.</summary>
		public static bool Button(Rect position, string text)
		{
			// Ignores position and draws nothing in this stub; Unity draws the button and returns
			// true when it is clicked.
			if (Engine.guiPress != text) return false;
			Engine.guiPress = null;
			return true;
		}
	}

	/// <summary>Calls the static methods of the stand-in class that carries the Java class's name.</summary>
	public class AndroidJavaClass
	{
		private readonly Type type;

		public AndroidJavaClass(string className)
		{
			type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Engine.RequestScene(sceneName);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Engine.RequestScene(sceneName);
		}
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequest
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
	}
}
