/*
 * Holds one tile's slot (tileID), palette index (colourID) and row (rowID), and animates it.
 * GenerateTile sets the colours and snaps the tile to its slot; Update eases it toward
 * tileSpacing*(tileID+1) every frame. When ArcadeGameController pushes tileID below 0, the tile
 * shrinks to nothing, takes the back slot from GetTileIDFurthest, and then grows back. A rowID of
 * -1 marks the centre tile, which only receives its colour.
 */
using UnityEngine;

public class ColourTile : MonoBehaviour
{
	public int tileID = 0;
	public int colourID = 0;
	public int rowID = 0;
	
	public tk2dSprite shadowSprite;
	
	private tk2dSprite tileSprite;
	private const float tileSpacing = 2.75f;
	private const float tileSpacingStart = 0f;
	private float scaleTime = 0f;
	private Vector3 startScale;

	public float scaleSpeed = 2f;

	void Awake()
	{
		tileSprite = GetComponent<tk2dSprite>();
		startScale = transform.localScale;
	}
	
	void Start()
	{}
	
	public void GenerateTile(int inTileID, Color[] gameColours, int inColourID = -1)
	{
		tileID = inTileID;
		
		if (inColourID == -1)
		{
			colourID = UnityEngine.Random.Range(0, gameColours.Length);
		}
		else
		{
			colourID = inColourID;
		}
		
		Color currentColour = gameColours[colourID];
		tileSprite.color = currentColour;
		
		// Multiplying a Color scales alpha too, so the 70% shadow gets its alpha reset to 1.
		currentColour *= 0.7f;
		currentColour.a = 1f;
		shadowSprite.color = currentColour;
		
		if (rowID > -1)
		{
			float shadowPopUp = 1.15f;
			if (rowID == 0)
			{
				shadowSprite.transform.localPosition = new Vector3(0f, -shadowPopUp, 0.25f);
			}
			else if (rowID == 1)
			{
				shadowSprite.transform.localPosition = new Vector3(-shadowPopUp, 0f, 0.25f);
			}
			else if (rowID == 2)
			{
				shadowSprite.transform.localPosition = new Vector3(0f, shadowPopUp, 0.25f);
			}
			else if (rowID == 3)
			{
				shadowSprite.transform.localPosition = new Vector3(shadowPopUp, 0f, 0.25f);
			}
			
			// Each row's offset is paired with a -90*rowID rotation that cancels the row parent's
			// j*90° rotation. For example, row 1's (-1.15, 0) rotated by 90° becomes (0, -1.15),
			// the same as row 0.
			shadowSprite.transform.localEulerAngles = new Vector3(0f, 0f, -90*rowID);
		
			transform.localPosition = new Vector3(tileSpacing*(tileID+1), 0f, 0f);
			
			scaleTime = 0f;
		}
	}
	
	void Update()
	{
		if (rowID > -1)
		{
			// The frame-scaled lerp eases the tile toward its slot: IDs 0 to 2 sit at 2.75, 5.5
			// and 8.25.
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(tileSpacing*(tileID+1), 0f, 0f), 10f*Time.deltaTime);
			
			if (tileID < 0)
			{
				// At scaleSpeed 2, a spent tile reaches zero scale in 0.5 s before it is moved to
				// the back.
				scaleTime += Time.deltaTime*scaleSpeed;
				scaleTime = Mathf.Clamp(scaleTime, 0f, 1f);
				transform.localScale = Vector3.Lerp(startScale, new Vector3(0f, 0f, 0f), scaleTime);
			
				if (scaleTime >= 1f)
				{
					// generate new tile and replace it
					tileID = ArcadeGameController.Instance().GetTileIDFurthest(rowID);
					transform.localPosition = new Vector3(tileSpacing*(tileID+1), 0f, 0f);
				}
			}
			else
			{
				// For live tiles, scaleTime runs back to 0, which regrows a recycled tile to
				// startScale.
				scaleTime -= Time.deltaTime*scaleSpeed;
				scaleTime = Mathf.Clamp(scaleTime, 0f, 1f);
				transform.localScale = Vector3.Lerp(startScale, new Vector3(0f, 0f, 0f), scaleTime);
			}
		}
	}
}
