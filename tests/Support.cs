using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;
using ZXing;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the player for each test, with the scenes that example/ builds, its own data
/// folder and captured output.
/// </summary>
public abstract class PlayerTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "paint-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter output = new StringWriter();
	private readonly TextWriter console = Console.Out;

	protected PlayerTest()
	{
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		Engine.Reset();
		Scenes.Register();
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Environment.SetEnvironmentVariable("VERSION_URL", null);
		Environment.SetEnvironmentVariable("REGISTRATION_URL", null);
		Directory.Delete(dataPath, true);
	}

	protected static void Run(float seconds)
	{
		for (double end = Engine.time + seconds - 1e-6; Engine.time < end;) Engine.Frame();
	}

	/// <summary>Runs frames until the condition holds, giving the network time to answer.</summary>
	protected static void RunUntil(Func<bool> condition)
	{
		for (int i = 0; i < 1000 && !condition(); i++)
		{
			Engine.Frame();
			Thread.Sleep(5);
		}
		Assert.True(condition());
	}

	protected static void Command(string line)
	{
		Player.Command(line);
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	protected static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>Writes a PNG of a barcode of that format and text, as a webcam would see it.</summary>
	protected string Barcode(BarcodeFormat format, string text)
	{
		ZXing.Rendering.PixelData pixels = new BarcodeWriterPixelData { Format = format, Options = new ZXing.Common.EncodingOptions { Width = 240, Height = 240, Margin = 4 } }.Write(text);
		string path = Path.Combine(dataPath, format + ".png");
		using (FileStream file = File.Create(path))
		{
			new StbImageWriteSharp.ImageWriter().WritePng(pixels.Pixels, pixels.Width, pixels.Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, file);
		}
		return path;
	}
}
