using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh run of the player for each test, with its own data folder and captured output.</summary>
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
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(dataPath, true);
	}
}
