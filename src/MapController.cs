/*
 * Loads, plays, edits and saves a tile puzzle grid. Level text comes from a bundled resource or a
 * custom file. The LoadLevelFromString coroutine parses it into tileGrid, the PuzzleTile objects
 * and the start and score lists, and SaveLevel writes the same format back. Swipes arrive through
 * SwapTiles, which slides, matches or detonates tiles, removes cleared colours from scoreTiles and
 * recolours the start tiles to the next target. When scoreTiles empties, play ends with a win, or
 * in editor play mode the star thresholds are set from the move count.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class MapController : MonoBehaviour 
{
	//Statics
	static MapController inst;
	/// <summary>
	/// Custom level file name, without extension, that Start loads when isCustomLevel is set.
	/// </summary>
	public static string currentLevelCustom = string.Empty;
	/// <summary>
	/// Appended to "level" to find a bundled resource, so 3 loads "Levels/level3".
	/// </summary>
	public static int currentLevel;

	//Vars
	public static bool isCustomLevel;
	/// <summary>
	/// tileGrid and puzzleTiles are indexed as y * tileWidth + x, so a 4 by 6 grid uses 24 cells
	/// and puzzleTiles needs at least that many entries.
	/// </summary>
	public int tileWidth = 4;
	public int tileHeight = 6;
	/// <summary>
	/// False while a level's tiles are still appearing. Input and WinGame wait for it to become
	/// true.
	/// </summary>
	public bool finishedIntroAnimation;

	/// <summary>
	/// Move thresholds read from the loaded level. PuzzleGameController.GetLevelStars gives one
	/// star for each threshold that the move count does not exceed.
	/// </summary>
	public int[] starMovesAmount;
	/// <summary>
	/// Thresholds written into saved files. They are set from the player's move count after
	/// clearing a level in editor play mode.
	/// </summary>
	public int[] editorStarMovesAmount = new int[3];
	public PuzzleTile[] puzzleTiles;

	public bool levelEditorMode;
	public bool levelEditorPlayMode;
	public ColourPaletteSetter[] topBarTiles;
	public tk2dSprite borderSprite;
	public Text saveNameDialogue;

	/// <summary>
	/// Level files store these members as integers, so reordering them changes the meaning of saved
	/// levels.
	/// </summary>
	public enum TileType
	{
		BlockColour,
		BlockNone,
		BlockBomb,
		BlockMultiColour,
		BlockStart,
		BlockObstacle
	}

	//Private
	TileType[] tileGrid;
	/// <summary>
	/// Saved with the level, this seed drives the random tile colours and the score tile order. The
	/// same seed therefore reproduces the same layout.
	/// </summary>
	int seedID = 0;

	/// <summary>
	/// All BlockStart tiles. They are recoloured together to the colour of scoreTiles[0].
	/// </summary>
	List<PuzzleTile> startPuzzleTiles = new List<PuzzleTile>();
	/// <summary>
	/// Colour, multicolour and bomb tiles still to clear. The first entry is the colour the player
	/// must match next, and an empty list means the level is done.
	/// </summary>
	List<PuzzleTile> scoreTiles = new List<PuzzleTile>();

	bool completedLevel = false;

	/// <summary>
	/// Inst all map controller
	/// </summary>
	/// <returns>static instance of MapController</returns>
	/// 
	public static MapController Instance()
	{
		return inst;
	}

	/// <summary>
	/// Allocates the grid before Start loads a level. It also hides the top-bar tiles until a
	/// loaded level shows the score order.
	/// </summary>
	void Awake()
	{
		//Set instance
		inst = this;
		// set the grid size properties
		this.tileGrid = new TileType[tileWidth * tileHeight];

		for(int i = 0; i < topBarTiles.Length; i++)
		{
			topBarTiles[i].gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start() 
	{
		Color trueBackgroundColor = ColourPalette.Instance().backgroundColour;

		// The channel sum ranges from 0 to 3. For a dark background such as (0.2, 0.2, 0.3), the
		// sum is 0.7, so the border is lightened by 0.2 per channel. Otherwise the border is
		// darkened by cutting brightness by 10%.
		float bgAverageSum = trueBackgroundColor.r + trueBackgroundColor.g + trueBackgroundColor.b;
		HSBColor hsbColor = new HSBColor(ColourPalette.Instance().backgroundColour);
		
		if(bgAverageSum < 1.5f)
		{
			borderSprite.color = hsbColor.ToColor() + new Color(0.2f, 0.2f, 0.2f, 1f);
		} else
		{
			hsbColor.b = hsbColor.b * 0.9f;
			borderSprite.color = hsbColor.ToColor();
		}

		// The editor resumes from AutoSave if that file exists, and otherwise starts from the
		// bundled "blank" level.
		if(levelEditorMode == true)
		{
			string filepath = Application.persistentDataPath + "/" + "CustomLevels/";

			if(File.Exists(filepath + "AutoSave.txt"))
			{
				this.LoadLevelCustom("AutoSave");
			} else
			{
				this.LoadLevel("blank");
			}
		} else
		{
			if(isCustomLevel)
			{
				this.LoadLevelCustom(currentLevelCustom);
			} else
			{
				this.LoadLevel("level" + currentLevel);
			}
		}
	}

	/// <summary>
	/// Shows one top-bar tile per remaining score tile, in order, so the first visible tile is the
	/// current target colour. Nothing changes while editing outside play mode.
	/// </summary>
	void UpdateTopBarTiles()
	{
		if(!levelEditorMode || levelEditorPlayMode)
		{
			for(int i = 0; i < topBarTiles.Length; i++)
			{
				if(i < scoreTiles.Count)
				{
					topBarTiles[i].gameObject.SetActive(true);
					topBarTiles[i].GenerateTile(scoreTiles[i].GetColourID());
				} else
				{
					topBarTiles[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Saving and then reloading AutoSave under the new seed keeps the tile types but redraws the
	/// colours and the score order.
	/// </summary>
	public void Shuffle(int newSeed)
	{
		seedID = newSeed;
		MathFunctions.seedAmount = seedID;

		this.SaveLevel("AutoSave");
		this.LoadLevelCustom("AutoSave");
	}

	public void SaveLevel(string levelName)
	{
		string savePath = Application.persistentDataPath + "/" + "CustomLevels/";
		this.SaveLevel(savePath, levelName);
	}

	/// <summary>
	/// The file holds the comma-separated star thresholds, then "|", then the seed, then "|". After
	/// that comes each tile type as an integer followed by a comma, with a newline after every row.
	/// LoadLevelFromString reads this layout back.
	/// </summary>
	public void SaveLevel(string savePath, string levelName)
	{
		Directory.CreateDirectory(savePath);

		// CreateText overwrites any existing level with the same name.
		StreamWriter levelWriter = File.CreateText(savePath + levelName + ".txt");

		string saveString = string.Empty;

		//Star Moves
		for(int i = 0; i < this.editorStarMovesAmount.Length; i++)
		{
			saveString += this.editorStarMovesAmount[i];

			if(i != this.editorStarMovesAmount.Length - 1)
				saveString += ",";
		}
		saveString += "|" + System.Environment.NewLine;

		//Seed ID
		saveString += seedID + "|" + System.Environment.NewLine;

		//Tile ID string
		for(int i = 0; i < tileGrid.Length; i++)
		{
			saveString += (int)tileGrid[i] + ",";

			// Ends a row after every tileWidth values: with width 4, this happens after the 4th,
			// 8th, 12th value and so on.
			if((i + 1) % tileWidth == 0)
				saveString += System.Environment.NewLine;
		}

		//Save
		levelWriter.WriteLine(saveString);
		levelWriter.Close();

		Debug.Log("SAVED: " + savePath + levelName + ".txt");
	}

	public IEnumerator LoadLevelFromString(string levelData)
	{
		this.finishedIntroAnimation = false;

		// Index 0 holds the star thresholds, index 1 the seed and index 2 the tile list.
		string[] splitTypes = levelData.Split("|"[0]);
		string[] splitStars = splitTypes[0].Split(","[0]);

		starMovesAmount = new int[splitStars.Length];
		for(int i = 0; i < splitStars.Length; i++)
		{
			// int.Parse accepts surrounding whitespace, so the newlines left by SaveLevel around
			// values parse fine. Any other stray text throws.
			starMovesAmount[i] = int.Parse(splitStars[i]);
		}

		seedID = int.Parse(splitTypes[1]);
		// Set before tiles are coloured, because each RandomColour call advances this shared
		// counter. The same seed therefore gives the same colours.
		MathFunctions.seedAmount = seedID;

		startPuzzleTiles.Clear();
		scoreTiles.Clear();

		string[] tileTypesFile = splitTypes[2].Split(","[0]);

		// Columns are the outer loop, so the intro reveals tiles column by column, while the index
		// is still y * tileWidth + x.
		for(int x = 0; x < tileWidth; x ++)
		{
			for(int y = 0; y < tileHeight; y ++)
			{
				int arrayOffsetID = MathFunctions.CoordToArray(x, y, tileWidth);

				TileType currentTileType = (TileType)(int.Parse(tileTypesFile[arrayOffsetID]));

				// The colour is drawn before GenerateTile because GenerateTile calls
				// UpdateColours, which reads it.
				puzzleTiles[arrayOffsetID].RandomColour();
				puzzleTiles[arrayOffsetID].GenerateTile(currentTileType, new Vector2(x, y));

				if(currentTileType == TileType.BlockStart)
				{
					startPuzzleTiles.Add(puzzleTiles[arrayOffsetID]);
				}

				if(currentTileType == TileType.BlockColour || currentTileType == TileType.BlockMultiColour ||
					currentTileType == TileType.BlockBomb)
				{
					scoreTiles.Add(puzzleTiles[arrayOffsetID]);
				}

				tileGrid[arrayOffsetID] = currentTileType;

				// Outside the editor, each non-empty tile plays a sound and waits 0.1 s, so tiles
				// appear one by one. In the editor the grid loads without yielding.
				if(!levelEditorMode && currentTileType != TileType.BlockNone)
				{
					AudioController.Instance().PlaySound(AudioController.SoundNames.ArcadeSuccess);
					yield return new WaitForSeconds(0.1f);
				}
			}
		}

		//Shuffle score tile Ids
		MathFunctions.seedAmount = seedID;

		for(int i = 0; i < scoreTiles.Count; i ++)
		{
			// Each position swaps with a seeded index in [0, Count), which gives a repeatable
			// order for a given seed.
			int randomSwapID = MathFunctions.RandomSeededUnquie(0, scoreTiles.Count);

			if(i != randomSwapID)
			{
				PuzzleTile currentST = scoreTiles[i];
				PuzzleTile randomST = scoreTiles[randomSwapID];

				scoreTiles[i] = randomST;
				scoreTiles[randomSwapID] = currentST;
			}
		}
			
		//Generate First Tile at starting pos
		this.finishedIntroAnimation = true;
		GenerateNewStartColour();

		UpdateTopBarTiles();

		yield return 0;
	}

	public bool ContainType(TileType containTileType)
	{
		for(int i = 0; i < tileGrid.Length; i ++)
		{
			if(tileGrid[i] == containTileType)
				return true;
		}

		return false;
	}

	public void LoadLevel(string levelName)
	{
		completedLevel = false;

		// Loads from a Resources "Levels" folder.
		TextAsset levelDataText = Resources.Load("Levels/" + levelName) as TextAsset;
	
		StartCoroutine(this.LoadLevelFromString(levelDataText.text));
	}

	public void LoadLevelCustom(string levelName)
	{
		completedLevel = false;

		if(saveNameDialogue != null)
			saveNameDialogue.text = levelName;

		string filepath = Application.persistentDataPath + "/" + "CustomLevels/";

		// Reads the whole file from the CustomLevels folder under persistentDataPath.
		StreamReader levelReader = File.OpenText(filepath + levelName + ".txt");
		string levelText = levelReader.ReadToEnd();
		levelReader.Close();

		StartCoroutine(this.LoadLevelFromString(levelText));
	}

	public void ResetFinishedLevel()
	{
		completedLevel = false;
	}

	public bool FinishedLevel()
	{
		return completedLevel;
	}

	public void SetTileType(int x, int y, TileType tileTypeNew)
	{
		int idPos = MathFunctions.CoordToArray(x, y, tileWidth);
		this.tileGrid[idPos] = tileTypeNew;
	}

	public TileType GetTileTypeFromTilePos(int x, int y)
	{
		int idPos = MathFunctions.CoordToArray(x, y, tileWidth);
		return this.tileGrid[idPos];
	}

	public PuzzleTile GetPuzzleTileFromTilePos(int x, int y)
	{
		int idPos = MathFunctions.CoordToArray(x, y, tileWidth);
		return this.puzzleTiles[idPos];
	}

	/// <summary>
	/// Only colour, multicolour and bomb tiles score, so bomb blasts leave empty, start and
	/// obstacle cells untouched. The score tile removed is the first one with a matching colour ID,
	/// which may be a different tile of the same colour. The cell is then cleared both in tileGrid
	/// and on the tile itself.
	/// </summary>
	void ExplodeCell(PuzzleTile puzzleTile)
	{
		//Break this if its not a color
		if(puzzleTile.GetTileType() != TileType.BlockColour &&
			puzzleTile.GetTileType() != TileType.BlockMultiColour
			&& puzzleTile.GetTileType() != TileType.BlockBomb)
			return;

		//Find score tile closest to colour
		Vector2 tilePoss = puzzleTile.GetTilePos();

		for(int i = 0; i < this.scoreTiles.Count; i++)
		{
			if(this.scoreTiles[i].GetColourID() == puzzleTile.GetColourID())
			{
				this.scoreTiles.RemoveAt(i);
				break;
			}
		}

		PuzzleGameController.Instance().ScorePoint(puzzleTile.GetColourID());
				
		//Show particle effect
		puzzleTile.explodeParticle.startColor = ColourPalette.Instance().paletteColours[puzzleTile.GetColourID()];
		puzzleTile.explodeParticle.Play();

		//Begin explosion
		int arrayOffset = MathFunctions.CoordToArray((int)tilePoss.x, (int)tilePoss.y, this.tileWidth);
		this.tileGrid[arrayOffset] = TileType.BlockNone;

		puzzleTile.GenerateTile(TileType.BlockNone, puzzleTile.GetTilePos());

	}

	/// <summary>
	/// Off-grid targets and obstacles block the move. Onto a start tile, a matching colour or a
	/// multicolour source scores, and the tiles never change places. Onto a bomb, a match detonates
	/// the bomb and its four orthogonal neighbours. A non-matching bomb, or any other target,
	/// including an empty cell, swaps places and counts a move.
	/// </summary>
	void SwapBothTiles(PuzzleTile puzzleTile, Vector2 direction)
	{
		//Swap A position
		Vector2 tilePoss = puzzleTile.GetTilePos();
		int newX = (int)tilePoss.x + (int)direction.x;
		int newY = (int)tilePoss.y + (int)direction.y;

		if(newX < 0 || newX >= tileWidth)
			return;

		if(newY < 0 || newY >= tileHeight)
			return;

		//Swap B position
		TileType swapTileType = this.GetTileTypeFromTilePos(newX, newY);

		//Swap
		if(swapTileType != TileType.BlockObstacle)
		{
			bool changeObjectsPos = true;

			if(swapTileType == TileType.BlockStart)
			{
				if(this.GetPuzzleTileFromTilePos(newX, newY).GetColourID() == puzzleTile.GetColourID() ||
				  this.GetTileTypeFromTilePos((int)tilePoss.x, (int)tilePoss.y) == TileType.BlockMultiColour)
				{
					changeObjectsPos = false;

					//Particles
					AudioController.Instance().PlaySound(AudioController.SoundNames.ArcadeSuccess);

					this.ExplodeCell(puzzleTile);
					// Recolours the start tiles to the next target once the matched colour has
					// left scoreTiles.
					GenerateNewStartColour();
				}
					
				changeObjectsPos = false;
			} else if(swapTileType == TileType.BlockBomb)
			{
				if(this.GetPuzzleTileFromTilePos(newX, newY).GetColourID() == puzzleTile.GetColourID() ||
					this.GetTileTypeFromTilePos((int)tilePoss.x, (int)tilePoss.y) == TileType.BlockMultiColour)
				{
					changeObjectsPos = false;

					int bombPosX = newX;
					int bombPosY = newY;

					//Particles
					AudioController.Instance().PlaySound(AudioController.SoundNames.Explode);

					this.ExplodeCell(this.GetPuzzleTileFromTilePos(bombPosX, bombPosY));

					//Nieghbours
					if(bombPosX + 1 < tileWidth)
						this.ExplodeCell(this.GetPuzzleTileFromTilePos(bombPosX + 1, bombPosY));

					if(bombPosX - 1 >= 0)
						this.ExplodeCell(this.GetPuzzleTileFromTilePos(bombPosX - 1, bombPosY));

					if(bombPosY + 1 < tileHeight)
						this.ExplodeCell(this.GetPuzzleTileFromTilePos(bombPosX, bombPosY + 1));

					if(bombPosY - 1 >= 0)
						this.ExplodeCell(this.GetPuzzleTileFromTilePos(bombPosX, bombPosY - 1));

					this.GenerateNewStartColour();
				}
			}

			//Proceed swap reset
			if(changeObjectsPos == true)
			{
				AudioController.Instance().PlaySound(AudioController.SoundNames.FinalScreen);

				this.GetPuzzleTileFromTilePos(newX, newY).SwapTile(new Vector2(tilePoss.x, tilePoss.y));
				puzzleTile.SwapTile(new Vector2(newX, newY));

				int arrayOffset = MathFunctions.CoordToArray((int)tilePoss.x, (int)tilePoss.y, this.tileWidth);
				int arrayOffsetTwo = MathFunctions.CoordToArray(newX, newY, this.tileWidth);

				// Both arrays are swapped so that position lookups find the moved tiles. The moved
				// tile's own type goes into the new cell.
				this.tileGrid[arrayOffset] = this.tileGrid[arrayOffsetTwo];
				this.tileGrid[arrayOffsetTwo] = puzzleTile.GetTileType();

				this.puzzleTiles[arrayOffset] = this.puzzleTiles[arrayOffsetTwo];
				this.puzzleTiles[arrayOffsetTwo] = puzzleTile;

				PuzzleGameController.Instance().SwapObjects();
			}
		}
	}

	/// <summary>
	/// While score tiles remain, every start tile takes the colour of scoreTiles[0]. An empty list
	/// ends the level.
	/// </summary>
	void GenerateNewStartColour()
	{
		if(this.scoreTiles.Count > 0)
		{
			for(int i = 0; i < this.startPuzzleTiles.Count; i ++)
			{
				this.startPuzzleTiles[i].SetColourID(this.scoreTiles[0].GetColourID());
				this.startPuzzleTiles[i].GenerateTile(TileType.BlockStart, this.startPuzzleTiles[i].GetTilePos());
			}
			UpdateTopBarTiles();
		} else
		{
			//End game
			if(!levelEditorMode)
			{
				PuzzleGameController.Instance().WinGame();
			} else
			{
				if(levelEditorPlayMode && !completedLevel)
				{
					// For a level finished in 12 moves, the thresholds become 22, 17 and 12, so
					// three stars require matching the editor's own count.
					editorStarMovesAmount = new int[3];
					editorStarMovesAmount[0] = PuzzleGameController.Instance().GetTotalMoves() + 10;
					editorStarMovesAmount[1] = PuzzleGameController.Instance().GetTotalMoves() + 5;
					editorStarMovesAmount[2] = PuzzleGameController.Instance().GetTotalMoves();

					LevelEditor.Instance().ResetAutoSave();

					// Passing false returns the editor to editing mode and reloads AutoSave.
					PuzzleGameController.Instance().ChangeGameState(false);
				}
			}
			
			// Once set, later calls skip the editor branch, so the thresholds are not overwritten
			// again until a load resets the flag.
			completedLevel = true;
		}
	}

	/// <summary>
	/// Direction 0 is +x, 1 is -x, 2 is +y and 3 is -y. A null tile or any other number does
	/// nothing.
	/// </summary>
	public void SwapTiles(PuzzleTile puzzleTile, int direction)
	{
		if(puzzleTile != null)
		{
			if(direction == 0)
			{
				this.SwapBothTiles(puzzleTile, new Vector2(1, 0));
			} else if(direction == 1)
			{
				this.SwapBothTiles(puzzleTile, new Vector2(-1, 0));
			} else if(direction == 2)
			{
				this.SwapBothTiles(puzzleTile, new Vector2(0, 1));
			} else if(direction == 3)
			{
				this.SwapBothTiles(puzzleTile, new Vector2(0, -1));
			}
		}
	}


	void Update() 
	{
		if(Input.GetKeyDown(KeyCode.I))
		{
			// Stops any intro coroutine still running so it cannot keep writing into the grid
			// while the bundled level reloads.
			StopAllCoroutines();
			this.LoadLevel("level" + currentLevel);
			if(this.finishedIntroAnimation)
				this.GenerateNewStartColour();

			UpdateTopBarTiles();
		}
	}
}
