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

	protected static int Count(string text, string part) => text.Split(part).Length - 1;

	/// <summary>From the start screen, taps level n and waits until the driver has walked to the cab.</summary>
	protected static void StartLevel(int n = 1)
	{
		Run("click StartGame", "click button_" + n, "wait 2.1", "wait 4");
		Assert.True(Find("TransporterMenu").activeSelf);
	}

	/// <summary>The whole load-and-unload round of a level, `move` standing in for driving.</summary>
	protected static readonly string[][] Round =
	{
		new[] { "move Transporter 0 0.5 30 0", "wait 1.1", "click ChangeCar", "wait 4" },
		new[] { "move Car1 0 1.25 24.3 0", "wait 1.1", "click ChangeCar", "wait 3" },
		new[] { "move Car2 0 1.25 19.3 0", "wait 1.1", "click ChangeCar", "wait 4" },
		new[] { "move Transporter 40 0.5 30 0", "wait 1.1", "click ChangeCar", "wait 4" },
		new[] { "move Car2 46 0.5 24 0", "wait 1.1", "click ChangeCar", "wait 3" },
		new[] { "move Car1 46 0.5 36 0", "wait 1.1" },
	};

	public virtual void Dispose()
	{
		Console.SetOut(console);
		Assert.Empty(Engine.errors);
	}
}
