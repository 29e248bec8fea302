/*
 * Runs a timed round. Start builds four rows of three ColourTile prefabs, rotated 90° apart around
 * uiParent, and seeds the centre tile. Update then plays a three-second countdown, runs down the
 * round timer, and turns swipes or keys into PlayRow calls. PlayRow compares the chosen row's
 * front tile with the centre colour; on a match it shifts the row's tileIDs so ColourTile animates
 * the row forward and recycles the spent tile. Score, combo and match totals live here and are
 * read through the getters. Nothing advances while Tutorial.Instance().inTutorial is true.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ArcadeGameController : MonoBehaviour
{
	private static ArcadeGameController inst;
	[Serializable]
	public class Row
	{
		public ColourTile[] colourTile;
	}
	
	[HideInInspector]
	public Row[] rows;
	
	public Camera mainCamera;
	public Camera blurCamera;

	public Text scoreText;
	public Text comboText;
	
	public tk2dUIProgressBar gameTimeProgressBar;
	public float gameTime = 60f;
	public AnimationCurve introTimeCurve;
	
	public GameObject introUIObject;
	public GameObject gameUIObject;
	public Text introTimeText;
	private float introTime;
	private int introTimeInt;
	
	public Transform uiParent;
	public ColourTile middleTile;
	private float minSwipeDistance = 14f;
	
	public GameObject finishScreen;
	public GameObject uiScreen;
	
	public Flash flash;
	private ScreenShake screenShake;
	
	private Vector2 startPos;
	private float timeRemaining;
	
	private int combo = 0;
	private int score = 0;
	private int allMatches = 0;
	private int highestCombo = 0;
	
	private bool introState = true;
	
	private float comboPitch = 1f;
	
	/// <summary>
	/// Looks the controller up in the scene when Instance is called before this Awake has stored
	/// it.
	/// </summary>
	public static ArcadeGameController Instance()
	{
        if (inst == null)
        {
            inst = FindObjectOfType(typeof(ArcadeGameController)) as ArcadeGameController;
        }
		
		return inst;
	}
	
	void Awake()
	{
		inst = this;
		
		screenShake = FindObjectOfType(typeof(ScreenShake)) as ScreenShake;
		flash.gameObject.SetActive(true);
	}

	void Start()
	{
		timeRemaining = gameTime;
		
		GameObject rowParent = new GameObject("TileRows");
		rowParent.transform.parent = uiParent;
		rowParent.transform.localPosition = Vector3.zero;
		rowParent.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

		// Tile i spawns at local x 2.75*(i+1), so 2.75, 5.5 and 8.25, which is the same slot
		// ColourTile's Update eases toward.
		int colAmt = 3;
		int rowAmt = 4;
		
		rows = new Row[rowAmt];
		for (int j=0; j<rowAmt; j++)
		{
			GameObject parentRow = new GameObject("Row");
			parentRow.transform.parent = rowParent.transform;
			parentRow.transform.localPosition = Vector3.zero;
			// Row j is rotated j*90° about z, so row 0 extends along +x, row 1 along +y, row 2
			// along -x and row 3 along -y in uiParent's frame.
			parentRow.transform.localEulerAngles = new Vector3(0f, 0f, j*90f);

			rows[j] = new Row();
			rows[j].colourTile = new ColourTile[colAmt];
			
			for (int i=0; i<colAmt; i++)
			{
				GameObject colourObj = (GameObject)Instantiate(Resources.Load("ColourTile"));
				colourObj.transform.parent = parentRow.transform;
				colourObj.transform.localPosition = new Vector3(2.75f*(i+1), 0f, 0f);
				colourObj.transform.localEulerAngles = Vector3.zero;
				
				ColourTile colTile = colourObj.GetComponent ("ColourTile") as ColourTile;
				rows[j].colourTile[i] = colTile;
				
				// rowID must be set before GenerateTile, which uses it to place the shadow. Tile i
				// starts with tileID i, so tile 0 is the row's front.
				rows[j].colourTile[i].rowID = j;
				colTile.GenerateTile(i, ColourPalette.Instance().paletteColours);
			}
		}
		
		// A rowID of -1 keeps the centre tile out of ColourTile's slot layout and shrink
		// animation.
		middleTile.rowID = -1;
		GenerateCenterTile();
		
		scoreText.text = score.ToString("N0");
		comboText.text = "x" + combo.ToString();
		
		comboPitch = 0.5f;
		
		gameUIObject.SetActive(false);
		introUIObject.SetActive(true);
		introState = true;
		
		// introTimeInt counts 3, 2, 1 while introTime measures each second from 1 down to 0. The
		// beep for the 3 is played here.
		introTime = 1f;
		introTimeInt = 3;
		AudioController.Instance().PlaySound(AudioController.SoundNames.Timer);
	}
	
	public int GetAllMatches()
	{
		return allMatches;
	}
	
	public int GetHighestCombo()
	{
		return highestCombo;
	}
	
	public int GetHighestScore()
	{
		return score;
	}
	
	/// <summary>
	/// Returns one past the largest tileID in the row, but never less than 0 because highestNum
	/// starts at -1. For example, IDs -1, 0, 1 after a match return 2, the back slot that the
	/// recycled tile moves into; in a row whose IDs are all spent, the first recycled tile gets 0,
	/// the new front.
	/// </summary>
	public int GetTileIDFurthest(int rowID)
	{
		int highestNum = -1;
		for (int i=0; i<rows[rowID].colourTile.Length; i++)
		{
			if (rows[rowID].colourTile[i].tileID >= highestNum)
			{
				highestNum = rows[rowID].colourTile[i].tileID;
			}
		}
		
		return highestNum+1;
	}
	
	private void GenerateCenterTile()
	{
		// Copies a random row's front colour, so at least one row always matches the centre.
		int generateRow = UnityEngine.Random.Range(0, rows.Length);
		
		middleTile.GenerateTile(0, ColourPalette.Instance().paletteColours, GetRowCurrent(generateRow).colourID);
	}
	
	/// <summary>
	/// The front tile is the one with tileID 0; returns null if no tile has that ID.
	/// </summary>
	private ColourTile GetRowCurrent(int rowID)
	{
		for (int i=0; i<rows[rowID].colourTile.Length; i++)
		{
			if (rows[rowID].colourTile[i].tileID == 0)
			{
				return rows[rowID].colourTile[i];
			}
		}
		
		return null;
	}
	
	private void PlayRow(int rowID)
	{	
		if (GetRowCurrent(rowID).colourID == middleTile.colourID)
		{
			// Decrementing every ID advances the row: the front tile goes to -1, which makes
			// ColourTile shrink and recycle it, and the other tiles slide one slot inward.
			for (int i=0; i<rows[rowID].colourTile.Length; i++)
			{
				rows[rowID].colourTile[i].tileID--;
			}
			
			GenerateCenterTile();
			
			// Pitch uses the combo from before this match: 0.5 at combo 0, rising by 0.05 per
			// step, and capped at 2.5 from combo 40 on.
			comboPitch = Mathf.Clamp(0.5f + (combo*0.05f), 0.5f, 2.5f);
			AudioController.Instance().PlaySound(AudioController.SoundNames.ArcadeSuccess, comboPitch);
			screenShake.ShakeScreen();
			combo++;
			// Points use the updated combo, so a streak earns 50, then 100, then 150, and so on.
			score += combo*50;
			
			if (combo >= highestCombo)
			{
				highestCombo = combo;
			}
			
			allMatches++;
		}
		else
		{
			// A miss keeps the score but resets the streak and its pitch.
			comboPitch = 0.5f;
			AudioController.Instance().PlaySound(AudioController.SoundNames.ArcadeFail, comboPitch);
			combo = 0;
			
			flash.StartFlash();
		}
		
		scoreText.text = score.ToString("N0");
		comboText.text = "x" + combo.ToString();
	}
	
	private void StartClick()
	{
		startPos = Input.mousePosition;
	}
		
	private void EndClick()
	{
		Touch touch = Input.touches[0];
		
		Vector2 endPos = touch.position;
		
		// The larger axis of the drag wins and must exceed 50 pixels. Right plays row 2, left row
		// 0, up row 3 and down row 1; shorter drags do nothing.
		if (Mathf.Abs(endPos.x - startPos.x) > Mathf.Abs(endPos.y - startPos.y))
		{
			if (Mathf.Abs(endPos.x - startPos.x) > 50f)
			{
				if (endPos.x - startPos.x > 0)
				{
					PlayRow(2);
				}
				else
				{
					PlayRow(0);
				}
			}
		}
		else
		{
			if (Mathf.Abs(endPos.y - startPos.y) > 50f)
			{
				if (endPos.y - startPos.y > 0)
				{
					PlayRow(3);
				}
				else
				{
					PlayRow(1);
				}
			}
		}
	}

	void Update()
	{
		// intro stuffs
		if (!Tutorial.Instance().inTutorial)
		{
			if (introState == true)
			{
				// Once the count passes 0 (after a second of GO!), the next frame swaps the intro UI
				// for the game UI and plays TimerComplete.
				if (introTimeInt < 0)
				{
					gameUIObject.SetActive(true);
					introUIObject.SetActive(false);
					AudioController.Instance().PlaySound(AudioController.SoundNames.TimerComplete);
					introState = false;
				}
				else
				{
					introTime -= Time.deltaTime;
					if (introTime <= 0f)
					{
						introTimeInt--;
						introTime = 1f;
						
						// Beeps only for 2 and 1; reaching 0 gets just the screen shake.
						if (introTimeInt >= 1)
						{
							AudioController.Instance().PlaySound(AudioController.SoundNames.Timer);
						}
						
						screenShake.ShakeScreen();
					}
					else
					{
						// The number's scale follows introTimeCurve over each second as introTime
						// falls from 1 to 0.
						float size = introTimeCurve.Evaluate(introTime)*0.08f;
						
						if (introTimeInt <= 0)
						{
							introTimeText.text = "GO!";
						}
						else
						{
							introTimeText.text = introTimeInt.ToString("N0");
							size = introTimeCurve.Evaluate(introTime)*0.12f;
						}
						
						introTimeText.transform.localScale = new Vector3(size, size, size);
					}
				}
			}
			else
			{			
				// check the time remains
				if (timeRemaining <= 0)
				{
					// With time out, input stops and the finish screen is re-activated every
					// frame.
					uiScreen.SetActive(false);
					finishScreen.SetActive(true);
				}
				else
				{
					// The bar shows the fraction of time left, for example 30 s of 60 gives 0.5.
					gameTimeProgressBar.Value = timeRemaining / gameTime;
					timeRemaining -= Time.deltaTime;
				
					if (Input.touchCount > 0)
					{
						Touch touch = Input.touches[0];
						
						// A swipe runs from the first touch's Began phase to its Ended phase;
						// other phases are ignored.
						switch (touch.phase) 
						{
							case TouchPhase.Began:
								StartClick();
								break;
									
							case TouchPhase.Ended:
								EndClick();
								break;
						}
					}
				
					// testing using keyboard...
					if(Input.GetKeyDown(KeyCode.D))
					{
						PlayRow(0);
					}
					if(Input.GetKeyDown(KeyCode.A))
					{
						PlayRow(2);
					}
					if(Input.GetKeyDown(KeyCode.W))
					{
						PlayRow(1);
					}
					if(Input.GetKeyDown(KeyCode.S))
					{
						PlayRow(3);
					}
				}
			}
		}
	}
}
