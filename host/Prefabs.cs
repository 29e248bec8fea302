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

	/// <summary>A palette's button: its background and shadow, selection marker, name, the 4 colour
	/// tiles with shadows (shown when unlocked) and the star lock message.</summary>
	public static GameObject ColourPaletteButton()
	{
		var go = Tappable("ColourPaletteButton").gameObject;
		var b = go.AddComponent<MenuColourPalleteButton>();
		b.mainButtonSprite = Sprite("Button", go, "Button");
		b.mainButtonShadowSprite = Sprite("Shadow", go, "ButtonShadow", 0f, -0.1f, 0.1f);
		b.selectedObject = Sprite("Selected", go, "Selected", -3f, 0f, -0.1f);
		b.nameText = Mesh("Name", go, "", -2f, 0.4f, -0.1f);
		b.unlockObject = Obj("Unlock", go);
		b.tiles = new tk2dSprite[4];
		b.tilesShadows = new tk2dSprite[4];
		for (int i = 0; i < 4; i++)
		{
			b.tiles[i] = Sprite("Tile" + i, b.unlockObject, "Tile", i - 1f, -0.3f, -0.1f);
			b.tilesShadows[i] = Sprite("Shadow", b.tiles[i].gameObject, "TileShadow", 0f, -0.1f, 0.1f);
		}
		b.lockObject = Obj("Lock", go);
		b.starLockText = Mesh("StarText", b.lockObject, "", 0f, -0.3f, -0.1f);
		b.starLockSprite = Sprite("Star", b.lockObject, "Star", 2.5f, -0.3f, -0.1f);
		return go;
	}

	/// <summary>A custom level's entry in the Menu: its button and shadow, name and date.</summary>
	public static GameObject MenuCustomLevelElement()
	{
		var go = Tappable("MenuCustomLevelElement").gameObject;
		var e = go.AddComponent<MenuCustomLevelElement>();
		e.mainButtonSprite = Sprite("Button", go, "Button");
		e.mainButtonShadowSprite = Sprite("Shadow", go, "ButtonShadow", 0f, -0.1f, 0.1f);
		e.nameText = Mesh("Name", go, "", -2f, 0.2f, -0.1f);
		e.dateText = Mesh("Date", go, "", -2f, -0.3f, -0.1f);
		return go;
	}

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
