// Starts the engine the way the host does, on a temporary PlayerPrefs file, and captures what
// the game prints.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	public Play(string language = "English")
	{
		Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", PrefsFile);
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
		Console.SetOut(log);
	}

	// The host's start on a scene; a second call is a restart with the same file.
	public Play Start(string scene = "Main Menu")
	{
		Program.Start(scene);
		return this;
	}

	public void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Execute(command);
		}
	}

	public string Log
	{
		get { return log.ToString(); }
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(PrefsFile);
	}
}
