// The LevelEditor scene's jobs, driven through the player's commands: edit, play-test, save, load and delete.
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EditorTests
{
	/// <summary>
	/// Calls Instance() on each use rather than keeping one controller, so it follows the
	/// controller after a scene reload.
	/// </summary>
	static MapController Map => MapController.Instance();
	/// <summary>
	/// The folder under the session's save folder that the editor's auto save, Save, Load and
	/// Delete read and write.
	/// </summary>
	static string Levels(Session s) => Path.Combine(s.Dir, "CustomLevels");

	/// <summary>Opens the editor, ends the tutorial, places a start at Tile0 and a colour tile at Tile2.</summary>
	static Session Placed()
	{
		var s = new Session();
		Engine.LoadScene("LevelEditor");
		// OK and the one-second wait close the tutorial first; until then taps place nothing.
		// Tile0 is (0, 0) and Tile2 is (2, 0) on the four-wide map.
		s.Run("click OK", "wait 1", "click Start", "tap Tile0", "click Colour", "tap Tile2");
		return s;
	}

	// The colour tile is swapped beside the start (one move), then into it: the level is finished.
	static readonly string[] Finish = { "swipe left Tile2", "swipe left Tile2" };

	[Fact]
	public void EditingWaitsForTheTutorialThenPlacesTypesAutoSavesAndShuffles()
	{
		using var s = new Session();
		Engine.LoadScene("LevelEditor");
		Assert.True(Tutorial.Instance().inTutorial);
		s.Run("click Start", "tap Tile5");
		// Tile5 is (1, 1) on the four-wide map; while the tutorial is open the tap leaves it
		// empty.
		Assert.Equal(MapController.TileType.BlockNone, Map.GetTileTypeFromTilePos(1, 1));

		// Start stays the chosen tool, so the first tap places the start; Colour then fills Tile6
		// at (2, 1) and Tile9 at (1, 2).
		s.Run("click OK", "wait 1", "tap Tile5", "click Colour", "tap Tile6", "tap Tile9");
		Assert.Equal(MapController.TileType.BlockStart, Map.GetTileTypeFromTilePos(1, 1));
		Assert.Equal(MapController.TileType.BlockColour, Map.GetTileTypeFromTilePos(2, 1));
		// The marker moves to the x of the tool button last clicked.
		Assert.Equal(Engine.Find("Colour").transform.localPosition.x, Engine.Find("Marker").transform.localPosition.x);
		string autoSave = Path.Combine(Levels(s), "AutoSave.txt");
		Assert.False(File.Exists(autoSave));
		s.Run("wait 5");
		// The auto save appears only after the wait. This is the y 1 row in file order: 1 for an
		// empty tile, 4 for the start at Tile5, 0 for the colour at Tile6, as in the Mine file of
		// the load test.
		Assert.Contains("1,4,0,1,", File.ReadAllText(autoSave));

		// A fixed seed makes the shuffle's outcome repeat from run to run.
		UnityEngine.Random.InitState(3);
		int[] Colours() => new[] { 6, 9 }.Select(i => Map.puzzleTiles[i].GetColourID()).ToArray();
		var before = Colours();
		s.Run("click Shuffle");
		Assert.NotEqual(before, Colours());
		// The second line of a level file holds the seed (the load test reads 4242 back as
		// seedID), so no "0|" line means the shuffle saved a seed other than 0; carriage returns
		// are dropped so the newline match holds on any platform.
		Assert.DoesNotContain("\n0|", File.ReadAllText(autoSave).Replace("\r", ""));

		// A reload skips the finished tutorial and restores the start tile.
		Engine.LoadScene("LevelEditor");
		Assert.False(Tutorial.Instance().inTutorial);
		Assert.Equal(MapController.TileType.BlockStart, Map.GetTileTypeFromTilePos(1, 1));
		Assert.Contains("[scene] Menu", s.Run("click Menu"));
		Assert.DoesNotContain("[exception]", s.All);
	}

	[Fact]
	public void PlayNeedsAStartStopReturnsAndFinishingSetsTheStarMoves()
	{
		using var s = new Session();
		Engine.LoadScene("LevelEditor");
		s.Run("click OK", "wait 1", "click Play");
		Assert.NotNull(Engine.Find("ErrorDialogue"));
		// Play without a start tile opens an error dialogue and stays in edit mode.
		Assert.False(Map.levelEditorPlayMode);
		s.Run("click OK", "wait 1", "click Start", "tap Tile0", "click Colour", "tap Tile2", "tap Tile5", "tap Tile7", "click Play");
		Assert.True(Map.levelEditorPlayMode);
		Assert.Null(Engine.Find("TileBar"));
		Assert.Null(Engine.Find("Play"));
		// The top bar shows a tile for each colour still to score.
		int Bar() => Regex.Matches(s.Run("show TopBar"), " TopBarTile #").Count;
		// Three colour tiles (Tile2, Tile5, Tile7) give three bar tiles; after the finishing swap
		// two remain, and in edit mode none.
		Assert.Equal(3, Bar());
		s.Run(Finish);
		Assert.Equal(2, Bar());
		s.Run("click Stop");
		Assert.False(Map.levelEditorPlayMode);
		Assert.NotNull(Engine.Find("TileBar"));
		Assert.Equal(0, Bar());

		// The swaps moved the objects: the colour tile now stands in Tile1, two columns from the start.
		s.Run("click None", "tap Tile5", "tap Tile7", "click Play", "swipe left Tile1", "swipe left Tile1");
		// Finishing in play mode sets the star thresholds and returns to edit mode, where Play
		// shows again.
		Assert.Equal(new[] { 11, 6, 1 }, Map.editorStarMovesAmount);
		Assert.False(Map.levelEditorPlayMode);
		Assert.NotNull(Engine.Find("Play"));
		Assert.True(Map.FinishedLevel());
		Assert.DoesNotContain("[exception]", s.All);
	}

	[Fact]
	public void SavingNeedsAFinishedLevelThenSavesUnderTheTypedNameAndOverwrites()
	{
		using var s = Placed();
		s.Run("click Save", "wait 1");
		Assert.Equal("YOU MUST COMPLETE THE LEVEL BEFORE SAVING IT.", Engine.Find("Information").GetComponent<UnityEngine.UI.Text>().text);
		// Clicking SaveLevel before the level is finished starts play mode instead of saving.
		s.Run("click SaveLevel");
		Assert.True(Map.levelEditorPlayMode);

		s.Run("wait 1");
		s.Run(Finish);
		s.Run("click Save", "wait 1", "click NameBox", "type my lvl-2!");
		// The typed name is upper-cased and "-" and "!" are dropped: "my lvl-2!" becomes "MY
		// LVL2", which is also the file name.
		Assert.Equal("MY LVL2", Engine.Find("Name").GetComponent<UnityEngine.UI.Text>().text);
		Assert.StartsWith("3 STAR: 1", Engine.Find("Information").GetComponent<UnityEngine.UI.Text>().text);
		s.Run("click SaveLevel", "wait 1");
		string file = Path.Combine(Levels(s), "MY LVL2.txt");
		// The file opens with the star moves line.
		Assert.StartsWith("11,6,1|", File.ReadAllText(file));

		File.WriteAllText(file, "old");
		s.Run("click Save", "wait 1", "click SaveLevel", "wait 1");
		// When the name already has a file, SaveLevel asks first and leaves the file as it was
		// until Yes.
		Assert.Equal("ARE YOU SURE YOU WANT TO OVEWRITE MY LVL2? YOU CAN'T UNDO.", Engine.Find("Description").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("old", File.ReadAllText(file));
		s.Run("click Yes", "wait 1");
		Assert.StartsWith("11,6,1|", File.ReadAllText(file));
		Assert.DoesNotContain("[exception]", s.All);
	}

	[Fact]
	public void LoadBringsBackStarMovesSeedAndTilesAndDeleteRemovesTheFile()
	{
		using var s = new Session();
		Directory.CreateDirectory(Levels(s));
		string file = Path.Combine(Levels(s), "Mine.txt");
		// First line the star moves, second the seed, then six rows of four tile types.
		File.WriteAllText(file, "12,7,2|\n4242|\n4,0,2,3,\n5,1,1,1,\n1,1,1,1,\n1,1,1,1,\n1,1,1,1,\n1,1,1,0,\n");
		Engine.LoadScene("LevelEditor");
		s.Run("click OK", "click Load", "wait 1");
		Assert.Equal("MINE", Engine.Find("Name").GetComponent<tk2dTextMesh>().text);
		// The date ends with the year of the file's last write.
		Assert.EndsWith("/" + File.GetLastWriteTime(file).Year, Engine.Find("Date").GetComponent<tk2dTextMesh>().text);

		// "Load 2" clicks the second object named Load, the one in the dialogue's entry.
		s.Run("click Load 2", "wait 1");
		Assert.Null(Engine.Find("LoadDialogue"));
		Assert.Equal(new[] { 12, 7, 2 }, Map.starMovesAmount);
		Assert.Equal(4242, typeof(MapController).GetField("seedID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Map));
		// Read row-major, x = i % 4 and y = i / 4, so index 2 is (2, 0), whose type 2 is the bomb
		// checked below.
		var types = Enumerable.Range(0, 24).Select(i => (int)Map.GetTileTypeFromTilePos(i % 4, i / 4)).ToArray();
		Assert.Equal(new[] { 4, 0, 2, 3, 5, 1, 1, 1 }, types.Take(8));
		Assert.Equal(0, types[23]);
		Assert.Equal(MapController.TileType.BlockBomb, Map.puzzleTiles[2].GetTileType());

		s.Run("click Load", "wait 1", "click Delete", "wait 1");
		Assert.Null(Engine.Find("LoadDialogue"));
		// Delete asks first; the file stays until Yes.
		Assert.True(File.Exists(file));
		s.Run("click Yes", "wait 1");
		Assert.False(File.Exists(file));
		Assert.DoesNotContain("[exception]", s.All);
	}
}
