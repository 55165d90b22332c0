using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one shared world: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh, as the start does, with nothing saved, and reads what it prints.</summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter printed = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(printed);
		PlayerPrefs.DeleteAll();
		Boot(RuntimePlatform.LinuxPlayer);
	}

	/// <summary>A new run of the start: the world and the game's static state begin again, saved values stay.</summary>
	protected static void Boot(RuntimePlatform platform)
	{
		Engine.Reset();
		typeof(GameData).TypeInitializer.Invoke(null, null);
		Application.platform = platform;
		Host.Boot();
	}

	protected static void Run(params string[] lines)
	{
		foreach (var line in lines)
			Host.Run(line);
	}

	protected static GameObject Find(string name) => Host.Find(name);

	protected static T Get<T>(string name) where T : class => Find(name).GetComponent<T>();

	protected string Printed => printed.ToString();

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.Empty(Engine.errors);
	}
}
