// The Puzzle scene, built in code from the game's classes (see ../shared/DESIGN.md, "The scenes").
using UnityEngine;
using static Build;

public static partial class Scenes
{
	public static void Puzzle()
	{
		var common = Scene();
	}
}
