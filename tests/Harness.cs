// Runs the player on a fresh save folder and collects what it prints. Tests share the engine's
// static state, so they run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "colour-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();

	/// <summary>Starts the player on a fresh save folder; seenSplash false plays the splash first.</summary>
	public Session(bool seenSplash = true)
	{
		Engine.Out = output;
		MenuSplash.seenSplash = seenSplash;
		MapController.isCustomLevel = false;
		MapController.currentLevel = 0;
		TouchScreenKeyboard.current = null;
		Player.Start(Dir);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (var c in commands) Player.Command(c);
		return output.ToString().Substring(start);
	}

	public string All => output.ToString();

	/// <summary>Restarts the player on the same save folder, as a new run would.</summary>
	public void Restart(bool seenSplash = true)
	{
		MenuSplash.seenSplash = seenSplash;
		Player.Start(Dir);
	}

	public void Dispose()
	{
		Engine.Out = Console.Out;
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
