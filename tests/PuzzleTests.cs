// The puzzle levels: level select, playing a level, the final screen, the tutorial, and the
// level files and helpers that MapController serves.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests
{
	// Level 1's shortest win (from the level file's solution).
	static readonly string[] Level1Win = { "swipe down Tile9", "swipe left Tile6", "swipe down Tile13", "swipe down Tile13" };

	/// <summary>
	/// Helpers: Shown prints an object's tree, Takes tells whether its collider takes clicks, Type
	/// reads the tile type of the object TileN.
	/// </summary>
	static MapController Map => MapController.Instance();
	static PuzzleGameController Game => PuzzleGameController.Instance();
	static string Shown(string name) => Engine.Print(Engine.Find(name));
	static bool Takes(string name) => Engine.Find(name).GetComponent<BoxCollider>().enabled;
	static MapController.TileType Type(int tile) => Engine.Find("Tile" + tile).GetComponent<PuzzleTile>().GetTileType();

	static void Load(int level)
	{
		// Levels are numbered from 0 here: 0 is level 1.
		MapController.currentLevel = level;
		Engine.LoadScene("Puzzle");
	}

	[Fact]
	public void LevelSelectPagesFifteenShowsStarsOpensInOrderAndLoadsTheClickedLevel()
	{
		using var s = new Session();
		PlayerPrefs.SetInt("PuzzleLevelStars1", 2);
		s.Run("click Puzzle");
		Assert.Contains("Number \"1\"", Shown("LevelTile1"));
		// Two stars on level 1: Star2 at full alpha, Star3 faded to 0D.
		Assert.Contains("Star2 Star #FFFFFFFF", Shown("LevelTile1"));
		Assert.Contains("Star3 Star #FFFFFF0D", Shown("LevelTile1"));
		Assert.True(Takes("LevelTile2"));
		// Level 2 opens after the starred level 1; level 3 stays locked.
		Assert.False(Takes("LevelTile3"));
		Assert.Contains("Lock", Shown("LevelTile3"));

		s.Run("click Back");
		// Back from the first page wraps to the last, levels 46 to 50; 50 = 3 × 15 + 5 leaves five
		// tiles, so there is no LevelTile6.
		Assert.Contains("Number \"46\"", Shown("LevelTile1"));
		Assert.Contains("Number \"50\"", Shown("LevelTile5"));
		Assert.Null(Engine.Find("LevelTile6"));
		// From the last page Next wraps to levels 1–15, then moves to 16–30.
		s.Run("click Next", "click Next");
		Assert.Contains("Number \"16\"", Shown("LevelTile1"));

		// A locked tile loads no scene; LevelTile2 loads level index 1.
		Assert.DoesNotContain("[scene]", s.Run("click Back", "click LevelTile3", "wait 0.1"));
		Assert.Contains("[scene] Puzzle", s.Run("click LevelTile2"));
		Assert.Equal(1, MapController.currentLevel);
	}

	[Fact]
	public void PlayingMovesScoresMatchesExplodesBombsAndOpensTheFinalScreen()
	{
		using var s = new Session();
		Directory.CreateDirectory(s.Dir + "/CustomLevels");
		// Start at (0,0); obstacle (3,0); bomb (3,1); multi-colour (0,2); colour tiles 1, 6, 11.
		File.WriteAllText(s.Dir + "/CustomLevels/T.txt", "6,5,4|\n1|\n4,0,1,5,\n1,1,0,2,\n3,1,1,0,\n1,1,1,1,\n1,1,1,1,\n1,1,1,1,\n");
		// These statics outlive the test, so isCustomLevel is reset in the finally block;
		// currentLevel 3 is level 4, whose stars are checked at the end.
		MapController.isCustomLevel = true;
		MapController.currentLevelCustom = "T";
		MapController.currentLevel = 3;
		try
		{
			Engine.LoadScene("Puzzle");
			s.Run("wait 0.3");
			Assert.False(Map.finishedIntroAnimation);
			s.Run("wait 1");
			Assert.Equal(7, s.All.Split("[sound] ArcadeSuccess").Length - 1);
			Assert.Contains("Moves \"0\"", Shown("Tile0"));
			Assert.Equal(5, Map.topBarTiles.Count(t => t.gameObject.activeSelf));

			s.Run("swipe left Tile1", "swipe down Tile7");
			Assert.Equal(MapController.TileType.BlockColour, Type(1));
			Assert.Equal(new Vector2(3, 1), Engine.Find("Tile7").GetComponent<PuzzleTile>().GetTilePos());
			// Neither swipe is taken: tile 1 stays a colour tile, the bomb keeps (3, 1) and no
			// move counts.
			Assert.Equal(0, Game.GetTotalMoves());

			// The colour tile at (2, 1) swapped into the bomb sets it off.
			Assert.Contains("[sound] Explode", s.Run("swipe right Tile6"));
			Assert.True(new[] { 6, 7, 11 }.All(t => Type(t) == MapController.TileType.BlockNone));
			// The explosion empties tiles 6, 7 and 11, taking three top bar tiles: 5 − 3 = 2.
			Assert.Equal(2, Map.topBarTiles.Count(t => t.gameObject.activeSelf));

			s.Run("swipe down Tile8", "wait 1");
			Assert.Equal(1, Game.GetTotalMoves());
			// The move count is shown on the start tile.
			Assert.Contains("Moves \"1\"", Shown("Tile0"));
			Assert.Equal(new Vector3(-3, -3, 0), Engine.Find("Tile8").transform.localPosition);

			s.Run("swipe down Tile8", "swipe left Tile1");
			Assert.Equal(5, Game.GetAllMatches());
			// The last match opens the final screen and removes the game UI.
			Assert.NotNull(Engine.Find("FinalScreen"));
			Assert.Null(Engine.Find("GameUI"));
			// A custom level's result is no record of the puzzle level last played.
			s.Run("wait 1");
			Assert.Equal(0, PlayerPrefs.GetInt("PuzzleLevelStars4"));
		}
		finally { MapController.isCustomLevel = false; }
	}

	[Fact]
	public void FinalScreenSavesStarsAndMovesAndItsButtonsReplayGoOnAndReturn()
	{
		using var s = new Session();
		// Marks the level 1 tutorial as seen, so it does not hold the level.
		PlayerPrefs.SetInt("PuzzleTutorial0", 1);
		s.Run("click Puzzle", "click LevelTile1", "wait 3");
		s.Run(Level1Win);
		s.Run("wait 4");
		Assert.Equal(3, PlayerPrefs.GetInt("PuzzleLevelStars1"));
		// Both the stars and the moves are saved for level 1.
		Assert.Equal(Game.GetTotalMoves(), PlayerPrefs.GetInt("PuzzleLevelMoves1"));
		Assert.True(Enumerable.Range(1, 3).All(i => Engine.Find("Star" + i).GetComponent<tk2dSprite>().color.a == 1f));
		Assert.NotNull(Engine.Find("Next"));

		Assert.Contains("[scene] Puzzle", s.Run("click Replay"));
		// Replay keeps the same level index.
		Assert.Equal(0, MapController.currentLevel);
		// Right then left adds two moves before the win, so this round ends in three.
		s.Run("wait 3", "swipe right Tile13", "wait 1", "swipe left Tile13", "wait 1");
		s.Run(Level1Win);
		s.Run("wait 4");
		// Three moves are worse than the best of one: the best stays and no BEST banner shows.
		Assert.Equal(1, PlayerPrefs.GetInt("PuzzleLevelMoves1"));
		Assert.Null(Engine.Find("BestMoves"));
		Assert.Contains("[scene] Puzzle", s.Run("click Next"));
		// Next loads the following level index.
		Assert.Equal(1, MapController.currentLevel);

		Assert.Contains("[scene] Menu", s.Run("click Menu"));
		s.Run("click Puzzle");
		Assert.Contains("Star3 Star #FFFFFFFF", Shown("LevelTile1"));
		// The saved three stars show on the level tile, and level 2 stays open.
		Assert.True(Takes("LevelTile2"));
	}

	[Fact]
	public void TutorialOpensOnTheFirstVisitOfLevelsOneToThreeAndHelpReopensIt()
	{
		using var s = new Session();
		s.Run("click Puzzle", "click LevelTile1");
		Assert.NotNull(Engine.Find("TutorialLevel1"));
		Assert.True(Tutorial.Instance().inTutorial);
		s.Run("click OK", "wait 1");
		// OK closes the tutorial and marks it seen.
		Assert.Equal(1, PlayerPrefs.GetInt("PuzzleTutorial0"));
		Assert.False(Tutorial.Instance().inTutorial);

		s.Run("click Replay", "wait 1");
		// Replay does not open a seen tutorial; Help opens it again.
		Assert.Null(Engine.Find("TutorialLevel1"));
		s.Run("click Help");
		Assert.NotNull(Engine.Find("TutorialLevel1"));
		Assert.True(Tutorial.Instance().inTutorial);

		Load(2);
		// Level 3 (index 2) has a tutorial of its own; level 4 has no tutorial and no Help button.
		Assert.NotNull(Engine.Find("TutorialLevel3"));
		Load(3);
		Assert.Null(Engine.Find("Help"));
		Assert.False(Tutorial.Instance().inTutorial);
	}

	[Fact]
	public void LevelStarsCountTheThresholdsTheMovesStayWithin()
	{
		using var s = new Session();
		Load(3);
		s.Run("wait 3");
		Map.starMovesAmount = new[] { 6, 4, 2 };
		// Thresholds 6, 4, 2: moves of 2 or fewer earn 3 stars, 3–4 earn 2, 5–6 earn 1, and 7
		// earns none; each SwapObjects call is taken as one more move.
		int[] stars = { 3, 3, 3, 2, 2, 1, 1, 0 };
		for (int moves = 0; moves < stars.Length; moves++, Game.SwapObjects())
			Assert.Equal(stars[moves], Game.GetLevelStars());
	}

	[Fact]
	public void LevelTileOpensLevelOneAndEachLevelAfterAStarredOneWithinThePlayableLevels()
	{
		using var s = new Session();
		s.Run("click Puzzle");
		var tiles = PuzzleSelect.Instance().puzzleLevelTiles;
		bool Open(int level)
		{
			tiles[level - 1].UpdateLevelTile();
			var t = tiles[level - 1];
			// An open tile shows its level data and hides its lock; a closed tile does the
			// reverse.
			Assert.Equal(t.GetComponent<BoxCollider>().enabled, t.levelDataObject.activeSelf);
			Assert.NotEqual(t.GetComponent<BoxCollider>().enabled, t.lockObject.activeSelf);
			return t.GetComponent<BoxCollider>().enabled;
		}
		PlayerPrefs.SetInt("PuzzleLevelStars2", 1);
		Assert.True(Open(1));
		Assert.False(Open(2));
		// A star on level 2 opens level 3 even while level 2 itself stays closed, since level 1
		// has none.
		Assert.True(Open(3));
		try
		{
			PuzzleSelect.playableLevels = 2;
			// Levels past playableLevels stay closed even after a starred level; CheatEnabled
			// opens level 2.
			Assert.False(Open(3));
			PuzzleLevelTile.CheatEnabled = true;
			Assert.True(Open(2));
		}
		finally
		{
			// Static values shared with other tests, so both are put back.
			PuzzleSelect.playableLevels = 50;
			PuzzleLevelTile.CheatEnabled = false;
		}
	}

	[Fact]
	public void AllFiftyLevelFilesLoadWithAStartTileAndTheirColoursInTheTopBar()
	{
		using var s = new Session();
		PlayerPrefs.SetInt("PuzzleTutorial0", 1);
		for (int level = 0; level < 50; level++)
		{
			Load(level);
			s.Run("wait 2.5");
			Assert.True(Map.finishedIntroAnimation, "level " + (level + 1));
			Assert.Equal(3, Map.starMovesAmount.Length);
			Assert.True(Map.ContainType(MapController.TileType.BlockStart), "level " + (level + 1));
			int toScore = Map.puzzleTiles.Count(t => t.GetTileType() == MapController.TileType.BlockColour ||
				t.GetTileType() == MapController.TileType.BlockBomb || t.GetTileType() == MapController.TileType.BlockMultiColour);
			// The top bar shows one tile per colour, bomb and multi-colour tile.
			Assert.Equal(toScore, Map.topBarTiles.Count(t => t.gameObject.activeSelf));
		}
		Assert.DoesNotContain("[exception]", s.All);
	}

	[Fact]
	public void TileAndNavMapHelpersUseTheMapWidthAndChildrenAreFoundByTag()
	{
		using var s = new Session();
		Load(3);
		// 11 = 2 × 4 + 3, from the floored z and x on a map four wide; y plays no part.
		Assert.Equal(11, TileFunctions.GetArrayIDFromWorldPos(new Vector3(3.7f, 9f, 2.2f)));
		Assert.Equal(new Vector3(5.5f, 3f, -1f), MathFunctions.WorldToNavMapSpace(10f, 0.5f, -1f, new Vector3(2f, 0f, 1f)));
		// A point far off the map gives back the three numbers passed in.
		Assert.Equal(new Vector3(10f, 0.5f, -1f), MathFunctions.WorldToNavMapSpace(10f, 0.5f, -1f, new Vector3(40f, 0f, -8f)));
		var ui = Engine.Find("GameUI").transform;
		// Tagged children come back in their child order.
		Assert.Equal(new[] { "Replay", "Menu", "Help" }, MathFunctions.GetChildrenWithTag(ui, "MenuButton").Select(t => t.name));
	}
}
