// The Puzzle scene, built in code from the game's classes (see ../shared/DESIGN.md, "The scenes").
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	public static void Puzzle()
	{
		var c = Scene();
		var shake = c.rig.AddComponent<ScreenShake>();

		// The board: MapController, the 24 tiles, the top bar of colours still to score, the border.
		var mapGo = Obj("MapController");
		var map = mapGo.AddComponent<MapController>();
		map.puzzleTiles = Board(mapGo);
		map.topBarTiles = TopBar(mapGo);
		map.borderSprite = Sprite("Border", mapGo, "Border", 0f, 0f, 0.5f);

		var game = Obj("PuzzleGameController").AddComponent<PuzzleGameController>();
		game.mainCamera = c.main;
		game.screenShake = shake;

		// The in-game UI: Replay, Menu, Help (hidden by the final screen).
		var ui = Obj("GameUI", c.ui);
		Button("Replay", ui, -2.5f, -7f).gameObject.AddComponent<ButtonReloadScene>();
		Button("Menu", ui, 2.5f, -7f).gameObject.AddComponent<ButtonLoadScene>().sceneName = "Menu";
		var help = Button("Help", ui, 3.5f, 7.5f);
		help.gameObject.AddComponent<ButtonShowTutorial>();
		game.uiScreen = ui;

		// Tutorial PUZZLE: one dialogue for each of levels 1-3, each ended by its OK button.
		string[] tips =
		{
			"SWIPE A TILE INTO THE START TILE WHEN IT HAS THE START TILE'S COLOUR",
			"SWIPE TILES TO MOVE THEM. EVERY MOVE COUNTS: FEWER MOVES EARN MORE STARS",
			"BLOCKS DON'T MOVE. A MATCHED BOMB CLEARS ITS NEIGHBOURS; A MULTI-COLOUR TILE MATCHES ANY COLOUR"
		};
		var tutorial = Obj("Tutorial", c.ui).AddComponent<Tutorial>();
		tutorial.gameMode = Tutorial.GameMode.PUZZLE;
		tutorial.helpButton = help.gameObject;
		tutorial.tutorials = new DialogueBox[3];
		tutorial.tutorialEndNextButtons = new GenericButton[3];
		for (int i = 0; i < 3; i++)
		{
			tutorial.tutorials[i] = Dialogue("TutorialLevel" + (i + 1), c.ui, tips[i], "OK");
			tutorial.tutorialEndNextButtons[i] = tutorial.tutorials[i].closeDialogueButtons[0];
		}

		// The final screen (inactive until the last match).
		var final = Obj("FinalScreen", c.ui, 0f, 0f, -1f, false);
		var fs = final.AddComponent<FinalScreenPuzzle>();
		game.finalScreen = final;
		fs.screenShake = shake;
		fs.lowPassFilter = c.audio.musicSource.gameObject.AddComponent<AudioLowPassFilter>();
		fs.backgroundSprite = Sprite("Background", final, "FinalBackground", 0f, 0f, 2f);
		fs.stars = new ColourPaletteSetter[3];
		fs.starAmountText = new UnityEngine.UI.Text[3];
		fs.explodeStars = new ParticleSystem[3];
		for (int i = 0; i < 3; i++)
		{
			fs.stars[i] = Setter("Star" + (i + 1), final, "Star", -2f + 2f * i, 4f);
			fs.starAmountText[i] = Label("StarMoves" + (i + 1), final, "0", -2f + 2f * i, 3f);
			fs.explodeStars[i] = Obj("StarParticles" + (i + 1), final, -2f + 2f * i, 4f).AddComponent<ParticleSystem>();
		}
		fs.matchesText = Label("MatchesText", final, "MATCHES", 0f, 1.8f);
		fs.matchesAmountText = Label("MatchesAmount", final, "0x", 0f, 1.2f);
		// Full alpha, as in the Arcade scene: a recycled match tile takes alphaLevel again.
		fs.matchesTileShow = new[] { Setter("MatchTile", final, "Tile", -1.5f, 1.2f, 1f) };
		var matches = Obj("TileMatches", final, 0f, 0.2f);
		fs.tileMatches = Enumerable.Range(0, 10).Select(i => Setter("TileMatch" + (i + 1), matches, "Tile", 1.5f * (i + 1), 0f, 1f)).ToArray();
		fs.movesAmountText = Label("MovesLabel", final, "MOVES", 0f, -0.9f);
		fs.movesText = Label("MovesText", final, "0x", 0f, -0.21f, 1.05f);
		fs.bestMovesText = Label("BestMoves", final, "BEST", 0f, -1.5f);
		fs.screenButtons = new[]
		{
			Button("Menu", final, -3f, -4f),
			Button("Replay", final, 0f, -4f),
			Button("Next", final, 3f, -4f)
		};
		fs.screenButtons[0].gameObject.AddComponent<ButtonLoadScene>().sceneName = "Menu";
		fs.screenButtons[1].gameObject.AddComponent<ButtonReloadScene>();
		fs.screenButtons[2].gameObject.AddComponent<ButtonNextLevel>();
	}
}
