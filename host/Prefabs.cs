// The prefabs that the scripts load with Resources.Load, built in code.
using UnityEngine;
using static Build;

public static partial class Prefabs
{
	/// <summary>An arcade tile: its sprite, a Shadow child and ColourTile.</summary>
	public static GameObject ColourTile()
	{
		var go = Obj("ColourTile");
		go.AddComponent<tk2dSprite>().SetSprite("ColourTile");
		var tile = go.AddComponent<ColourTile>();
		tile.shadowSprite = Sprite("Shadow", go, "ColourTileShadow", 0f, -1.15f, 0.25f);
		return go;
	}
	public static GameObject ColourPaletteButton() => Obj("ColourPaletteButton");
	public static GameObject MenuCustomLevelElement() => Obj("MenuCustomLevelElement");
	public static GameObject LoadLevelEditor() => Obj("LoadLevelEditor");
}
