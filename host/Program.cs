// The player: does the Unity player's part. It registers the scenes (in build order) and the
// prefabs, loads Menu, and turns each command line of standard input into input and frames.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// Stops a second Start from registering the scenes and prefabs again. The folder, the input
	/// reset and the Menu load still run on every call.
	/// </summary>
	static bool registered;

	public static void Main(string[] args)
	{
		// With no argument the save folder is "save", made absolute against the current directory
		// in Start.
		Start(args.Length > 0 ? args[0] : "save");
		string line;
		while ((line = Console.In.ReadLine()) != null) Command(line);
	}

	/// <summary>Registers the scenes and prefabs once, points the save folder at dir and loads Menu.</summary>
	public static void Start(string dir)
	{
		if (!registered)
		{
			registered = true;
			Engine.RegisterScene("Menu", Scenes.Menu);
			Engine.RegisterScene("Arcade", Scenes.Arcade);
			Engine.RegisterScene("Puzzle", Scenes.Puzzle);
			Engine.RegisterScene("LevelEditor", Scenes.LevelEditor);
			Engine.RegisterPrefab("ColourTile", Prefabs.ColourTile);
			Engine.RegisterPrefab("ColourPaletteButton", Prefabs.ColourPaletteButton);
			Engine.RegisterPrefab("MenuCustomLevelElement", Prefabs.MenuCustomLevelElement);
			Engine.RegisterPrefab("LoadLevelEditor", Prefabs.LoadLevelEditor);
		}
		// Making the folder path absolute means a later change of working directory does not move
		// the saves.
		Application.persistentDataPath = Path.GetFullPath(dir);
		Directory.CreateDirectory(Application.persistentDataPath);
		// Clears any target and input left from a previous run before Menu loads.
		Input.pointerTarget = null;
		Input.Clear();
		Engine.LoadScene("Menu");
	}

	static void Say(string text) => Engine.Out.WriteLine("[player] " + text);

	static GameObject Target(string[] words, int at)
	{
		if (words.Length <= at) return null;
		// An optional number after the name picks the nth match: "click Home 2" looks up
		// Find("Home", 2). If that word is missing or not a number, n is 1.
		int n = words.Length > at + 1 && int.TryParse(words[at + 1], out int k) ? k : 1;
		var go = Engine.Find(words[at], n);
		if (go == null) Say("no active object " + words[at] + (n > 1 ? " " + n : ""));
		return go;
	}

	/// <summary>Runs one command: click, tap, swipe, key, type, wait or show.</summary>
	public static void Command(string line)
	{
		// Splits on spaces and drops empty entries, so extra spaces are ignored. A first word
		// starting with '#' makes the line a comment.
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		switch (words[0])
		{
			case "click":
			case "tap":
			{
				var go = Target(words, 1);
				if (go == null) return;
				// The input sits at the target's screen point, and pointerTarget names the object
				// as well.
				var at = Engine.ScreenPoint(go);
				Input.pointerTarget = go;
				if (words[0] == "click")
				{
					// A click takes two frames, button down and held in the first and button up in
					// the second, then input is cleared.
					Input.Set(at, buttonDown: true, buttonHeld: true);
					Engine.Frame();
					Input.Set(at, buttonUp: true);
				}
				else
				{
					// A tap follows the same two frames, with one touch that Begins and then Ends
					// at the same point.
					Input.Set(at, frameTouches: new[] { new Touch { position = at, phase = TouchPhase.Began } });
					Engine.Frame();
					Input.Set(at, frameTouches: new[] { new Touch { position = at, phase = TouchPhase.Ended } });
				}
				Engine.Frame();
				Input.Clear();
				break;
			}
			case "swipe":
			{
				var dir = words.Length > 1 ? words[1] : "";
				// Each direction moves 100 pixels. Any other word leaves step at zero, which the
				// next line rejects.
				Vector2 step = dir == "right" ? new Vector2(100, 0) : dir == "left" ? new Vector2(-100, 0) : dir == "up" ? new Vector2(0, 100) : dir == "down" ? new Vector2(0, -100) : default;
				if (step.magnitude == 0) { Say("swipe needs right, left, up or down"); return; }
				GameObject go = null;
				// The target is optional. Without one the swipe starts at the current mouse
				// position and pointerTarget is null.
				if (words.Length > 2 && (go = Target(words, 2)) == null) return;
				Vector2 from = go != null ? (Vector2)Engine.ScreenPoint(go) : (Vector2)Input.mousePosition;
				Input.pointerTarget = go;
				Input.Set(from, frameTouches: new[] { new Touch { position = from, phase = TouchPhase.Began } });
				Engine.Frame();
				Input.Set(from + step, frameTouches: new[] { new Touch { position = from + step, phase = TouchPhase.Ended } });
				Engine.Frame();
				Input.Clear();
				break;
			}
			case "key":
				// KeyCode.None would parse but press nothing, so it is rejected too.
				if (words.Length < 2 || !Enum.TryParse(words[1], out KeyCode key) || key == KeyCode.None) { Say("key needs D, A, W, S or I"); return; }
				Input.Set(Input.mousePosition, key: key);
				Engine.Frame();
				Input.Clear();
				break;
			case "type":
				if (TouchScreenKeyboard.current == null || TouchScreenKeyboard.current.done) { Say("no on-screen keyboard is open"); return; }
				// Substring(4) drops the word "type", so "type  my level " gives "my level".
				TouchScreenKeyboard.current.text = line.Trim().Substring(4).Trim();
				TouchScreenKeyboard.current.done = true;
				Engine.Frame();
				break;
			case "wait":
				// InvariantCulture makes "0.5" parse the same under any locale.
				if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) { Say("wait needs SECONDS"); return; }
				Engine.Run(seconds);
				break;
			case "show":
			{
				GameObject root = null;
				// With no name given, root stays null and is passed to Print as is.
				if (words.Length > 1 && (root = Target(words, 1)) == null) return;
				Engine.Out.Write(Engine.Print(root));
				break;
			}
			default:
				Say("unknown command " + words[0] + " (click, tap, swipe, key, type, wait, show)");
				break;
		}
	}
}
