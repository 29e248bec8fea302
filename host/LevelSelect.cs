// The Menu's level select panel (PuzzleSelect and its 15 PuzzleLevelTiles, Next, Back, Home).
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>Fills the (inactive) level select panel; Home goes back to mainPanel. The level tiles
	/// are LevelTile1..LevelTile15, one for each slot of the page shown.</summary>
	public static void LevelSelectPanel(GameObject panel, GameObject mainPanel)
	{
		var selectGo = Obj("PuzzleSelect", panel);
		var select = selectGo.AddComponent<PuzzleSelect>();
		select.puzzleLevelTiles = new PuzzleLevelTile[15];
		for (int i = 0; i < 15; i++)
		{
			var go = Button("LevelTile" + (i + 1), selectGo, -4f + 2f * (i % 5), 2.5f - 2f * (i / 5), coloured: true, colourID: i % 4).gameObject;
			var tile = select.puzzleLevelTiles[i] = go.AddComponent<PuzzleLevelTile>();
			tile.levelIndex = i;
			tile.levelName = Label("Number", go, (i + 1).ToString(), 0f, 0.2f, -0.1f);
			tile.lockObject = Sprite("Lock", go, "Lock", 0f, 0f, -0.1f).gameObject;
			tile.levelDataObject = Obj("LevelData", go, 0f, -0.45f, -0.1f);
			tile.starSprites = new tk2dSprite[3];
			tile.shadowStarSprites = new tk2dSprite[3];
			for (int k = 0; k < 3; k++)
			{
				tile.starSprites[k] = Sprite("Star" + (k + 1), tile.levelDataObject, "Star", -0.4f + 0.4f * k, 0f);
				tile.shadowStarSprites[k] = Sprite("StarShadow" + (k + 1), tile.levelDataObject, "StarShadow", -0.4f + 0.4f * k, -0.05f, 0.1f);
			}
		}
		select.backButton = Button("Back", panel, -6f, 0.5f);
		select.nextButton = Button("Next", panel, 6f, 0.5f);
		Opens(Button("Home", panel, 0f, -4.5f), mainPanel, panel);
	}
}
