/*
 * Pages a shared set of level tiles through rows of 15 levels. The tiles read currentRow through
 * the static instance, so it must be set before they refresh. Next and back wrap around between
 * row 0 and maxRows.
 */
using UnityEngine;

public class PuzzleSelect : MonoBehaviour
{	
	public static int playableLevels = 50;

	private static PuzzleSelect inst;
	public int currentRow;
	public int maxRows;
	public PuzzleLevelTile[] puzzleLevelTiles;
	public GenericButton nextButton;
	public GenericButton backButton;

	public static PuzzleSelect Instance () { return inst; }
	void Awake ()
	{
		inst = this;
		nextButton.clickHandler += new ClickEventHandler (NextButton);
		backButton.clickHandler += new ClickEventHandler (BackButton);
		// With 50 levels this is 3, giving rows 0 to 3, and row 3 shows levels 46 to 50.
		maxRows = Mathf.FloorToInt (playableLevels/15f);
	}

	void Start ()
	{
		UpdatePuzzleTiles ();
	}

	void UpdatePuzzleTiles ()
	{
		for (int x = 0; x < puzzleLevelTiles.Length; x ++)
		{
			// Slots past the last playable level are hidden rather than refreshed.
			if (currentRow*15+x >= playableLevels)
			{
				puzzleLevelTiles[x].gameObject.SetActive (false);
			}
			else
			{
				puzzleLevelTiles[x].gameObject.SetActive (true);
				puzzleLevelTiles[x].UpdateLevelTile ();
			}
		}

		if (maxRows > 0)
		{
			nextButton.gameObject.SetActive (true);
			backButton.gameObject.SetActive (true);
		}
		else
		{
			nextButton.gameObject.SetActive (false);
			backButton.gameObject.SetActive (false);
		}
	}

	void NextButton (int buttonID)
	{
		currentRow++;
		if (currentRow > maxRows)
			currentRow = 0;
		UpdatePuzzleTiles ();
	}

	void BackButton (int buttonID)
	{
		currentRow--;
		if (currentRow < 0)
			currentRow = maxRows;
		UpdatePuzzleTiles ();
	}

	void Update ()
	{	
	
	}
}
