/*
 * Displays and animates one grid tile. GenerateTile sets its type, grid position, collider,
 * overlay sprite and colours from palette entry colourID. SwapTile changes the grid position at
 * once, and Update then animates the tile from its old place to the new one. Update also cycles
 * multicolour tiles, pulses overlays and start tiles, and shows the move count on start tiles.
 * MapController decides the grid logic and calls these methods.
 */
using UnityEngine;
using UnityEngine.UI;


public class PuzzleTile : MonoBehaviour 
{
	//Private 
	MapController.TileType currentTileType = MapController.TileType.BlockNone;
	tk2dSprite tileSprite;
	BoxCollider boxCollder;

	/// <summary>
	/// The current and last positions are the end and start of the move animation. GenerateTile
	/// makes them equal, so the tile does not move.
	/// </summary>
	Vector2 currentTilePos;
	Vector2 lastTilePos;
	public tk2dSprite shadowSprite;

	public tk2dSprite tileTypeSprite;
	public GameObject matchBlock;
	public Text movesText;

	int colourID;
	/// <summary>
	/// Palette index for the multicolour cycle. It is kept apart from colourID so matching still
	/// uses the tile's drawn colour.
	/// </summary>
	int colourIDRepeat;
	float changeColourTime;

	public AnimationCurve tileTypeAnimateCurve;
	public AnimationCurve moveAnimationCurve;

	public ParticleSystem explodeParticle;

	/// <summary>
	/// Move animation progress from 0 to 1. SwapTile resets it to 0.
	/// </summary>
	float moveTime = 1f;
	bool isMoving;

	void Awake()
	{
		tileSprite = GetComponent<tk2dSprite>();
		boxCollder = GetComponent<BoxCollider>();
	}

	// Use this for initialization
	void Start () 
	{
		UpdateColours();
	}

	public int GetColourID()
	{
		return this.colourID;
	}


	public Vector2 GetTilePos()
	{
		return this.currentTilePos;
	}

	public MapController.TileType GetTileType()
	{
		return this.currentTileType;
	}

	public void SwapTile(Vector2 tilePos)
	{
		this.lastTilePos = currentTilePos;
		this.currentTilePos = tilePos;

		this.isMoving = true;
		moveTime = 0;
	}

	public void RandomColour()
	{
		// Draws 0 to 3 from the seeded sequence. Because UpdateColours indexes the palette with
		// this value, the palette needs at least four colours.
		this.colourID = MathFunctions.RandomSeededUnquie(0, 4);
	}

	public void SetColourID(int newColourID)
	{
		this.colourID = newColourID;
	}

	public void UpdateColours()
	{
		float trasparencyValue = 1;
		float averageScale = 1;

		// Empty cells are drawn at 15% alpha and half saturation. Shadows use 80% of the tile
		// colour's brightness.
		if(currentTileType == MapController.TileType.BlockNone)
		{
			trasparencyValue = 0.15f;
			averageScale = 0.5f;
		}

		Color[] paletteColours = ColourPalette.Instance().paletteColours;

		Color baseCol = paletteColours[colourID];
		baseCol.a = trasparencyValue;

		HSBColor newColorHSB = new HSBColor(baseCol);
		newColorHSB.s *= averageScale;
		tileSprite.color = newColorHSB.ToColor();
		newColorHSB.b *= 0.8f;
		this.shadowSprite.color = newColorHSB.ToColor();

		Color newColor = ColourPalette.Instance().backgroundColour;
		newColor.a = 0.5f;
		this.tileTypeSprite.color = newColor;
	}

	public void GenerateTile(MapController.TileType tileType, Vector2 tilePos)
	{
		currentTileType = tileType;
		currentTilePos = tilePos;
		lastTilePos = tilePos;

		tileTypeSprite.gameObject.SetActive(false);

		// The collider is re-enabled on every call. During play it is then turned off for empty,
		// obstacle and start tiles so the swipe raycast cannot pick them, while in the editor they
		// stay clickable.
		boxCollder.enabled = true;

		matchBlock.SetActive(false);

		switch(tileType)
		{
		case MapController.TileType.BlockNone:
			{
				if(MapController.Instance().levelEditorMode == false || MapController.Instance().levelEditorPlayMode)
					boxCollder.enabled = false;
				break;
			}
		case MapController.TileType.BlockColour:
			{
				break;
			}
		case MapController.TileType.BlockBomb:
			{
				tileTypeSprite.gameObject.SetActive(true);
				tileTypeSprite.SetSprite("Bomb");

				break;
			}
		case MapController.TileType.BlockMultiColour:
			{
				tileTypeSprite.gameObject.SetActive(true);
				tileTypeSprite.SetSprite("Multi-Colour");

				break;
			}
		case MapController.TileType.BlockObstacle:
			{
				tileTypeSprite.gameObject.SetActive(true);
				tileTypeSprite.SetSprite("TileBlock");

				if(MapController.Instance().levelEditorMode == false || MapController.Instance().levelEditorPlayMode)
					boxCollder.enabled = false;
				break;
			}
		case MapController.TileType.BlockStart:
			{
				if(MapController.Instance().levelEditorMode == false || MapController.Instance().levelEditorPlayMode)
					boxCollder.enabled = false;
				matchBlock.SetActive(true);
				break;
			}
		}

		UpdateColours();

		// These scales are reset because Update animates them.
		tileTypeSprite.transform.localScale = new Vector3(1,1,1);

		transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
	}

	void Update()
	{
		if(currentTileType == MapController.TileType.BlockMultiColour)
		{
			float changeSpeed = 2f;

			Color[] paletteColours = ColourPalette.Instance().paletteColours;

			// Every 2 seconds, the cycle moves to the next palette entry and wraps at the end. The
			// colours ease toward that entry at a rate of 2 * deltaTime.
			if(changeColourTime <= 0)
			{
				changeColourTime = 2f;
				colourIDRepeat ++;

				if(colourIDRepeat >= paletteColours.Length)
					colourIDRepeat = 0;						
			} else
			{
				changeColourTime -= Time.deltaTime;
			}
				
			Color baseCol = paletteColours[colourIDRepeat];
			baseCol.a = 1f;

			HSBColor newColorHSB = new HSBColor(baseCol);
			newColorHSB.s *= 1;
			tileSprite.color = Color.Lerp(tileSprite.color, newColorHSB.ToColor(), changeSpeed * Time.deltaTime);
			newColorHSB.b *= 0.8f;
			shadowSprite.color = Color.Lerp(shadowSprite.color, newColorHSB.ToColor(), changeSpeed * Time.deltaTime);
		}

		if(currentTileType != MapController.TileType.BlockObstacle)
		{
			// The sine is mapped into 0 to 1 and shaped by the curve. If the curve outputs 0 to 1,
			// the overlay pulses between scale 1 and 1.2.
			float animateScaleBase = 1 + tileTypeAnimateCurve.Evaluate(0.5f + 0.5f * Mathf.Sin(Time.time)) * 0.2f;
			tileTypeSprite.transform.localScale = new Vector3(animateScaleBase, animateScaleBase, animateScaleBase);
		}

		if(currentTileType == MapController.TileType.BlockStart)
		{
			// Start tiles pulse slightly above the 0.7 base scale set by GenerateTile.
			float animateScaleBase = 0.7f + tileTypeAnimateCurve.Evaluate(0.5f + 0.5f * Mathf.Sin(Time.time)) * 0.05f;
			transform.localScale = new Vector3(animateScaleBase, animateScaleBase, animateScaleBase);

			if(MapController.Instance().levelEditorMode == false || MapController.Instance().levelEditorPlayMode == true)
					movesText.text = PuzzleGameController.Instance().GetTotalMoves() + "";

		}

		if(isMoving == true)
		{
			if(moveTime < 1f)
			{
				float moveSpeed = 2f;

				// At 2 per second, a move takes half a second. The frame after reaching 1 still
				// places the tile at the end before isMoving clears.
				moveTime += moveSpeed * Time.deltaTime;
			} else
			{
				isMoving = false;
			}

			// Maps the grid to local space as x * 2 - 3 and y * 2 - 5, so (0, 0) sits at (-3, -5)
			// and (3, 5) sits at (3, 5), centring a 4 by 6 grid with 2-unit spacing.
			Vector2 arrayOffset = new Vector2(3, 5);
			Vector2 lerpedPos = Vector2.Lerp(lastTilePos, currentTilePos, moveAnimationCurve.Evaluate(moveTime));
			transform.localPosition = new Vector3(lerpedPos.x * 2 - arrayOffset.x, lerpedPos.y * 2 - arrayOffset.y, transform.localPosition.z);

			moveTime = Mathf.Clamp(moveTime, 0, 1f);
		}
	}
}
