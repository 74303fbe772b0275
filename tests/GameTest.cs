using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine, with its saves in a folder of its own and the build
/// settings it sets cleared afterwards.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly List<string> m_settings = new List<string>();
	protected readonly List<string> loads = new List<string>();

	protected GameTest()
	{
		Host.persistentDataPath = Host.dataPath = Path.Combine(Path.GetTempPath(), "citygame-tests", Guid.NewGuid().ToString("N"));
		Host.Reset();
		Host.levelLoaded += OnLevelLoaded;
	}

	/// <summary>Unity logs a script's exception and goes on; a test fails on it.</summary>
	public virtual void Dispose()
	{
		List<Exception> thrown = new List<Exception>(Host.exceptions);
		Host.levelLoaded -= OnLevelLoaded;
		foreach (string name in m_settings) Environment.SetEnvironmentVariable(name, null);
		Host.Reset();
		Directory.Delete(Host.persistentDataPath, true);
		Assert.Empty(thrown);
	}

	private void OnLevelLoaded(string level, bool additive) { loads.Add(level); }

	protected void Setting(string name, string value)
	{
		m_settings.Add(name);
		Environment.SetEnvironmentVariable(name, value);
	}

	/// <summary>Loads a scene whose contents build makes, as Unity loads one from disk.</summary>
	protected void LoadScene(string level, Action build)
	{
		Host.RegisterScene(level, build);
		Application.LoadLevel(level);
		Host.Frame();
	}

	protected static void Click(string name) { GameObject.Find(name).SendMessage("OnClick"); }

	protected static void RunUntilIdle()
	{
		for (int i = 0; i < 500 && !Host.idle; i++) Host.Frame();
	}

	protected static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}
}
