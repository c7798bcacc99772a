using System;
using System.IO;
using System.Reflection;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the engine afresh on the host's scenes, with its own data folder and log.
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Console.SetOut(log);
		Engine.Reset();
		Scenes.Register();
		// A fresh program: the store connection and the language flag are statics of the scripts.
		foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Locale.currentLanguageHasBeenSet = false;
	}

	protected string Log
	{
		get { return log.ToString(); }
	}

	protected static GlobalControl Control
	{
		get { return GlobalControl.control; }
	}

	// Runs host commands as if typed at the example's prompt.
	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Host.Execute(command);
	}

	protected static void Load(string scene, int frames = 2)
	{
		SceneManager.LoadScene(scene);
		Engine.Frames(frames);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		if (Directory.Exists(dataPath))
			Directory.Delete(dataPath, true);
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
