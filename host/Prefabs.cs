// The prefabs that the scripts load with Resources.Load, built in code.
using UnityEngine;
using static Build;

public static partial class Prefabs
{
	public static GameObject ColourTile() => Obj("ColourTile");
	public static GameObject ColourPaletteButton() => Obj("ColourPaletteButton");
	public static GameObject MenuCustomLevelElement() => Obj("MenuCustomLevelElement");
	public static GameObject LoadLevelEditor() => Obj("LoadLevelEditor");
}
