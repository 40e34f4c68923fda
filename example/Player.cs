/*
 * Runs the program from standard input: Main registers the scenes, loads "start" and steps frames
 * paced to real time, while a background thread queues each stdin line. Between frames at most one
 * queued line goes to Command, which echoes it and turns its first word into an engine call: a
 * button press or message, touch, mouse or GUI input, a tracking status, camera pose or image,
 * network state, pause, scene load, quit or a printout of the active objects. A "wait" sets
 * waitUntil, which holds back further lines, not frames, until Engine.time reaches it. When input
 * has ended and the queue is empty, Main asks the engine to quit.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Plays the engine's part: registers the scenes, loads "start", runs frames at the fixed step and
/// turns the commands read from standard input, one a line, into input.
/// </summary>
public static class Player
{
	/// <summary>
	/// Engine.time before which no further line is taken; it starts at 0, so the first line is read
	/// before the first frame.
	/// </summary>
	static double waitUntil;

	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene("start");
		BlockingCollection<string> lines = new BlockingCollection<string>();
		// ReadLine blocks, so it runs on its own thread and the frame loop never waits on it;
		// CompleteAdding at end of input is what later makes IsCompleted true.
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();
		Stopwatch clock = Stopwatch.StartNew();
		while (!Engine.quitRequested)
		{
			string line;
			if (Engine.time >= waitUntil)
			{
				if (lines.TryTake(out line)) Command(line);
				else if (lines.IsCompleted) Engine.Quit();
			}
			if (Engine.quitRequested) break;
			Engine.Frame();
			// Milliseconds the loop is ahead of real time: at FixedStep 0.02 and frameCount 50 the
			// frames cover 1000 ms, so with 900 ms elapsed it sleeps 100; when behind, it runs on
			// at once.
			int ahead = (int)(Engine.frameCount * Engine.FixedStep * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
	}

	/// <summary>Carries out one command line, echoing it first.</summary>
	public static void Command(string line)
	{
		Console.WriteLine("> " + line);
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = string.Join(" ", words.Skip(1));
		try
		{
			switch (words[0])
			{
				case "click": Click(words); break;
				case "gui": Engine.PressGui(rest); break;
				case "touch": Engine.SetTouch(Enum.Parse<TouchPhase>(words[1], true), Number(words[2]), Number(words[3])); break;
				case "mouse": Engine.SetMouseDown(Number(words[1]), Number(words[2])); break;
				case "track": Find(words[1]).GetComponent<TrackableBehaviour>().SetStatus(Enum.Parse<TrackableBehaviour.Status>(words[2], true)); break;
				case "pose": Find("ARCamera").transform.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3])); break;
				case "camera": Engine.webcamImage = Path.GetFullPath(rest); break;
				case "network": Engine.reachability = rest == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); break;
				case "wait": waitUntil = Engine.time + Number(rest); break;
				case "load": SceneManager.LoadScene(rest); break;
				case "quit": Engine.Quit(); break;
				case "screen": PrintScreen(); break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
		{
			// Bad numbers or enum names, too few words and names Find cannot match are reported
			// here and the run goes on; any other exception type propagates.
			Console.WriteLine("cannot do that: " + e.Message);
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static GameObject Find(string name)
	{
		GameObject found = GameObject.Find(name);
		if (found == null) throw new ArgumentException("no active object " + name);
		return found;
	}

	/// <summary>A press on a button: its onClick, or a message with a value read as an int, a bool or text.</summary>
	static void Click(string[] words)
	{
		GameObject target = Find(words[1]);
		if (words.Length == 2)
		{
			target.GetComponent<Button>().onClick.Invoke();
		}
		else if (words.Length == 3)
		{
			target.SendMessage(words[2]);
		}
		else
		{
			string text = string.Join(" ", words.Skip(3));
			int i;
			bool b;
			// Tried as int first, then bool, else kept as text: "click Panel Show 3" sends the int
			// 3, "click Panel Show true" the bool, "click Panel Show two words" the string.
			object value = int.TryParse(text, out i) ? i : bool.TryParse(text, out b) ? b : text;
			target.SendMessage(words[2], value);
		}
	}

	/// <summary>Each active object with the state of its components that show something.</summary>
	static void PrintScreen()
	{
		Console.WriteLine("scene " + Engine.currentScene);
		foreach (GameObject root in Engine.Roots()) Print(root.transform, "  ");
	}

	static void Print(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf) return;
		// Components whose ToString is UnityEngine.Object's own are left out, so only types that
		// override it print a state.
		string[] states = t.GetComponents<Component>()
			.Where(c => c.GetType().GetMethod("ToString").DeclaringType != typeof(UnityEngine.Object))
			.Select(c => c.ToString()).ToArray();
		Console.WriteLine(indent + t.name + (states.Length > 0 ? ": " + string.Join("; ", states) : ""));
		for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), indent + "  ");
	}
}
