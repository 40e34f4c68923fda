// Stand-in for the Unity engine's player loop and scene loading, driven by a host program (example/,
// the tests): the host registers scenes as code, loads one, runs frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static string pendingScene;
		private static AsyncOperation pendingOperation;
		private static bool building;

		public const float FixedStep = 1f / 30f;
		public static double time;
		public static int frameCount;
		public static bool quitRequested;
		public static int screenWidth = 1920;
		public static int screenHeight = 1080;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string webcamImage;
		public static string currentScene;
		internal static Touch[] touches = new Touch[0];
		internal static bool mouseDown;
		internal static Vector3 mousePosition;
		internal static string guiPress;
		/// <summary>The thread that last loaded a scene or ran a frame: the player loop's own.</summary>
		internal static int mainThread;

		/// <summary>Registers the code that builds a scene's objects.</summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>A GameObject outside every scene, for Instantiate to copy.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name, true);
		}

		/// <summary>Forgets every object, coroutine, scene and setting, as a new run of the player.</summary>
		public static void Reset()
		{
			roots = new List<GameObject>();
			scenes.Clear();
			coroutines.Clear();
			pendingScene = null;
			pendingOperation = null;
			time = 0;
			frameCount = 0;
			quitRequested = false;
			screenWidth = 1920;
			screenHeight = 1080;
			platform = RuntimePlatform.Android;
			reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			webcamImage = null;
			currentScene = null;
			touches = new Touch[0];
			mouseDown = false;
			guiPress = null;
			RenderTexture.active = null;
			Application.ClearLogHandlers();
			Vuforia.CameraDevice.Instance = new Vuforia.CameraDevice();
		}

		/// <summary>Loads a scene at once; scripts call SceneManager, which loads at the end of the frame.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject g in roots.ToList())
			{
				if (!g.dontDestroy && g.hideFlags != HideFlags.HideAndDontSave) Object.Destroy(g);
			}
			currentScene = name;
			mainThread = Environment.CurrentManagedThreadId;
			building = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject g in roots.ToList()) Wake(g);
		}

		internal static AsyncOperation RequestScene(string name)
		{
			pendingScene = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		public static void SetTouch(TouchPhase phase, float x, float y)
		{
			touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
		}

		public static void SetMouseDown(float x, float y)
		{
			mouseDown = true;
			mousePosition = new Vector3(x, y, 0);
		}

		/// <summary>Presses the OnGUI button of that text in the next frame.</summary>
		public static void PressGui(string text)
		{
			guiPress = text;
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			frameCount++;
			time += FixedStep;
			mainThread = Environment.CurrentManagedThreadId;
			List<MonoBehaviour> behaviours = Running().ToList();
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b.started && Runs(b))
				{
					b.started = true;
					Message(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started && Runs(b)) Message(b, "Update");
			}
			StepCoroutines(false);
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started && Runs(b)) Message(b, "LateUpdate");
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started && Runs(b)) Message(b, "OnGUI");
			}
			StepCoroutines(true);
			touches = new Touch[0];
			mouseDown = false;
			guiPress = null;
			if (pendingScene != null)
			{
				string name = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = null;
				LoadScene(name);
				// Progress stays 0 until the load has happened and then jumps to 1, whereas
				// Unity's AsyncOperation reports progress while the load proceeds.
				op.progress = 1;
				op.isDone = true;
			}
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Running().ToList())
			{
				MethodInfo m = FindReceiver(b.GetType(), "OnApplicationPause", 1);
				if (m != null) Call(b, m, m.GetParameters().Length == 0 ? null : new object[] { paused });
			}
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Running().ToList()) Message(b, "OnApplicationQuit");
			quitRequested = true;
		}

		/// <summary>Sends a message to the active GameObject of that name, as a native plug-in does.</summary>
		public static void SendMessageTo(string objectName, string methodName, object value)
		{
			GameObject g = GameObject.Find(objectName);
			if (g != null) g.SendMessage(methodName, value);
		}

		/// <summary>The root objects of the running world, in the order they were made.</summary>
		public static GameObject[] Roots()
		{
			return roots.Where(g => !g.destroyed).ToArray();
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return roots.ToList().SelectMany(r => r.Tree(true)).Where(g => !g.destroyed);
		}

		internal static IEnumerable<Component> LiveComponents(Type type)
		{
			return roots.ToList().SelectMany(r => r.Tree(false)).SelectMany(g => g.components.ToList()).Where(c => type.IsInstanceOfType(c));
		}

		private static IEnumerable<MonoBehaviour> Running()
		{
			return LiveComponents(typeof(MonoBehaviour)).Cast<MonoBehaviour>().Where(b => b.enabled);
		}

		private static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>Calls Awake on the components of an active tree in the world that have not woken yet.</summary>
		internal static void Wake(GameObject g)
		{
			if (building || !g.live || !g.activeInHierarchy) return;
			foreach (GameObject o in g.Tree(false).ToList())
			{
				foreach (Component c in o.components.ToList())
				{
					if (c.awoken || c.destroyed) continue;
					c.awoken = true;
					if (c is MonoBehaviour) Message(c, "Awake");
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		/// <summary>The method that takes the value, else one of that name that takes none.</summary>
		internal static MethodInfo FindReceiver(Type type, string name, int values)
		{
			return FindMethod(type, name, values) ?? FindMethod(type, name, 0);
		}

		internal static void Message(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			if (m != null) Call(c, m, null);
		}

		/// <summary>Calls a script method; what it throws is logged and the loop goes on.</summary>
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>
		/// The first step runs whether or not the owner's GameObject is active; Unity refuses to
		/// start a coroutine on an inactive GameObject and logs an error instead.
		/// </summary>
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner).ToList())
			{
				c.stopped = true;
				coroutines.Remove(c);
			}
		}

		private static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.stopped)
			{
				coroutines.Remove(c);
				return;
			}
			c.waitFor = c.routine.Current;
			c.frame = frameCount;
			WaitForSeconds w = c.waitFor as WaitForSeconds;
			// WaitForSeconds counts Frame's fixed 1/30 step with no time scale, where Unity counts
			// scaled game time. The small margin stops float rounding from adding a frame: a wait
			// of 1/15 started at time t resumes on the second frame after, when time is about t +
			// 2/30.
			if (w != null) c.resumeAt = time + w.seconds - 1e-6;
		}

		private static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.stopped) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					coroutines.Remove(c);
					continue;
				}
				if ((c.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
				if (Ready(c)) Advance(c);
			}
		}

		private static bool Ready(Coroutine c)
		{
			object w = c.waitFor;
			if (w is WaitForEndOfFrame) return true;
			if (w is WaitForSeconds) return time >= c.resumeAt;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Any other yielded value resumes on the next frame, null and a Coroutine alike; in
			// Unity, yielding a Coroutine waits until that coroutine has finished.
			return frameCount > c.frame;
		}
	}

	public class YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal int frame;
		internal double resumeAt;
		internal bool stopped;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }

		public bool isDone { get; internal set; }
	}
}
