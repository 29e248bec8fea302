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
	/// <summary>A row of the editor's load list: name and date, and the Load and Delete buttons.</summary>
	public static GameObject LoadLevelEditor()
	{
		var go = Obj("LoadLevelEditor");
		var e = go.AddComponent<LoadLevelElement>();
		e.mainButtonSprite = Sprite("Panel", go, "Button");
		e.mainButtonShadowSprite = Sprite("Shadow", go, "ButtonShadow", 0f, -0.1f, 0.1f);
		e.nameText = Mesh("Name", go, "", -2f, 0.2f, -0.1f);
		e.dateText = Mesh("Date", go, "", -2f, -0.2f, -0.1f);
		e.loadButton = Button("Load", go, 1.5f, 0f);
		e.deleteButton = Button("Delete", go, 3f, 0f);
		return go;
	}
}
