/*
 * Runs a play session. Touch swipes on tiles become swap directions for MapController, moves and
 * matches are counted, and the final screen appears on a win. ChangeGameState switches the editor
 * between editing and playing by saving or reloading AutoSave and resetting the counters. Input is
 * ignored while editing, after a win, during the tutorial and while the level intro plays.
 */
using UnityEngine;

public class PuzzleGameController : MonoBehaviour 
{
	//Statics
	static PuzzleGameController inst;

	//Statics
	public static PuzzleGameController Instance()
	{
		return inst;
	}

	//Public
	public Camera mainCamera; 
	public ScreenShake screenShake;

	public GameObject finalScreen;
	public GameObject uiScreen;

	public GameObject[] editorObjects;
	public GameObject[] editorPlayObjects;

	public DialogueBox errorDialogueBox;

	public DialogueBox[] levelEditorBoxes;

	//Private
	float minSwipeDistance = 14f;
	Vector2 startPos;

	/// <summary>
	/// The tile under the touch when it began, or null if the ray missed. SwapTiles ignores null.
	/// </summary>
	PuzzleTile selectedPuzzleTile;

	int movesAmount = 0;
	int allMatches = 0;

	bool hasWonGame;

	void Awake()
	{
		inst = this;
	}

	// Use this for initialization
	void Start () 
	{
	}

	/// <summary>
	/// Without a start tile, only the error box opens. Otherwise AutoSave is written only when
	/// entering play, so leaving play reloads the layout saved at entry and drops the played state.
	/// </summary>
	public void ChangeGameState(bool gameState)
	{
		if(!MapController.Instance().ContainType(MapController.TileType.BlockStart))
		{
			errorDialogueBox.OpenBox();
		} else
		{
			//Close all other opened boxes
			for(int i = 0; i < this.levelEditorBoxes.Length; i ++)
			{
				this.levelEditorBoxes[i].FinishBox(false);
			}

			if(MapController.Instance().levelEditorMode == true)
			{
				MapController.Instance().levelEditorPlayMode = gameState;

				for(int i = 0; i < this.editorObjects.Length; i ++)
				{
					this.editorObjects[i].SetActive(!gameState);
				}

				for(int i = 0; i < this.editorPlayObjects.Length; i ++)
				{
					this.editorPlayObjects[i].SetActive(gameState);
				}
			}
			if(gameState) MapController.Instance().SaveLevel("AutoSave");
			MapController.Instance().LoadLevelCustom("AutoSave");

			this.movesAmount = 0;
			this.allMatches = 0;
			this.hasWonGame = false;
		}
	}

	public int GetAllMatches()
	{
		return this.allMatches;
	}

	public int GetTotalMoves()
	{
		return movesAmount;
	}

	/// <summary>
	/// Reads the first three thresholds. With thresholds 22, 17 and 12 and 15 moves, the result is
	/// 2 stars.
	/// </summary>
	public int GetLevelStars()
	{
		int result = 0;

		for(int i = 0; i < 3; i ++)
		{
			if(this.movesAmount <= MapController.Instance().starMovesAmount[i])
			{
				result ++;
			}
		}

		return result;
	}

	public void ScorePoint(int colourID)
	{
		screenShake.ShakeScreen();
		allMatches ++;
	}

	public void WinGame()
	{
		// Calls made before the intro finishes are ignored.
		if(MapController.Instance().finishedIntroAnimation == true)
		{
			this.uiScreen.SetActive(false);
			this.finalScreen.SetActive(true);

			this.hasWonGame = true;
		}
	}

	public void SwapObjects()
	{
		movesAmount ++;
	}

	void StartClick()
	{
		startPos = Input.mousePosition;
		selectedPuzzleTile = null;

		// create ray
		Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
		// create hit
		RaycastHit hit = new RaycastHit();
		// do the raycast
		if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("PuzzleTile")))
		{
			selectedPuzzleTile = hit.transform.GetComponent<PuzzleTile>();
		}
	}



	/// <summary>
	/// Picks the dominant axis and needs more than 50 pixels along it. A drag of (+80, -30) swipes
	/// +x, and equal offsets count as the y axis.
	/// </summary>
	void EndClick()
	{
		Touch touch = Input.touches[0];
		Vector2 currentTouchPos = touch.position;

		if(Mathf.Abs(currentTouchPos.x - startPos.x) > Mathf.Abs(currentTouchPos.y - startPos.y))
		{
			//X Swipe
			if(Mathf.Abs(currentTouchPos.x - startPos.x) > 50f)
			{
				if(currentTouchPos.x - startPos.x > 0)
				{
					MapController.Instance().SwapTiles(selectedPuzzleTile, 0);
				} else
				{
					MapController.Instance().SwapTiles(selectedPuzzleTile, 1);
				}
			}
		} else
		{
			//Y Swipe
			if(Mathf.Abs(currentTouchPos.y - startPos.y) > 50f)
			{
				if(currentTouchPos.y - startPos.y > 0)
				{
					MapController.Instance().SwapTiles(selectedPuzzleTile, 2);
				} else
				{
					MapController.Instance().SwapTiles(selectedPuzzleTile, 3);
				}
			}
		}
	}

	void Update()
	{
		if(MapController.Instance().levelEditorMode == false || MapController.Instance().levelEditorPlayMode == true)
		{
			if(this.hasWonGame == false && !Tutorial.Instance().inTutorial && MapController.Instance().finishedIntroAnimation)
			{
				if (Input.touchCount > 0)
				{
					// Only the first touch is read.
					Touch touch = Input.touches[0];
					switch(touch.phase)
					{
					case TouchPhase.Began :
						StartClick();
						break;
					case TouchPhase.Ended :
						EndClick();
						break;
					}
				}
			}
		}
	}
}
