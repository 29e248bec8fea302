/*
 * Lets the player paint puzzle tiles in the level editor. Tile-type buttons choose
 * currentTileType. Each touch that begins or moves over a tile on the PuzzleTile layer regenerates
 * that tile and writes its type into MapController. Outside play mode it also autosaves the level
 * as AutoSave every five seconds.
 */
using UnityEngine;



public class LevelEditor : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so Instance() returns null to any caller that runs before it.
	/// </summary>
	private static LevelEditor inst;

	public int currentTileType;
	public GenericButton[] topTileTypes;
	public tk2dSprite currentTopTileSprite;

	public Camera mainCamera;
	
	private Vector2 startPos;
	private PuzzleTile selectedPuzzleTile;

	private float autosaveTime;

	public static LevelEditor Instance(){
		return inst;
	}

	private void Awake () {
		inst = this;
	}
	
	private void Start () {
		ResetAutoSave ();
		for (int i = 0; i < topTileTypes.Length; i++) {
			topTileTypes[i].clickHandler += new ClickEventHandler(ClickTileTypeButton);
		}
		SetTileType (0);
	}
	
	private void ClickTileTypeButton (int buttonID) {
		SetTileType (buttonID);
	}
	
	private void SetTileType (int newTileType) {
		currentTileType = newTileType;
		// Moves the highlight sprite under the chosen button while keeping its own fixed y and z.
		currentTopTileSprite.transform.localPosition = new Vector3 (topTileTypes [newTileType].transform.localPosition.x, 0.06f, -0.276f);
	}
	
	private void StartClick () {
		startPos = Input.mousePosition;
		
		selectedPuzzleTile = null;
		
		Ray ray = mainCamera.ScreenPointToRay (Input.mousePosition);
		RaycastHit hitInfo;
		// The raycast reaches 100 units. ResetFinishedLevel is called before the tile's look and
		// the map's data are updated.
		if (Physics.Raycast (ray, out hitInfo, 100)) {
			if (hitInfo.transform.gameObject.layer == LayerMask.NameToLayer ("PuzzleTile")) {
				PuzzleTile tempTile = hitInfo.transform.GetComponent<PuzzleTile> ();
				if (selectedPuzzleTile != tempTile) {
					MapController.Instance ().ResetFinishedLevel ();
					selectedPuzzleTile = tempTile;
					selectedPuzzleTile.GenerateTile ((MapController.TileType)currentTileType, selectedPuzzleTile.GetTilePos () );
					MapController.Instance ().SetTileType ((int)selectedPuzzleTile.GetTilePos ().x, (int)selectedPuzzleTile.GetTilePos ().y, (MapController.TileType)currentTileType);
				}
			}
		}
	}

	public void ResetAutoSave () {
		autosaveTime = 5f;
	}
	
	private void Update () {
		if (!MapController.Instance ().levelEditorPlayMode) {
			// Counts down only outside play mode; ResetAutoSave restarts the five-second wait
			// after each save.
			if (autosaveTime <= 0f) {
				ResetAutoSave();
				MapController.Instance ().SaveLevel ("AutoSave");
			} else {
				autosaveTime -= Time.deltaTime;
			}
		}

		if (!Tutorial.Instance ().inTutorial) {
			if (!MapController.Instance ().levelEditorPlayMode) {
				if (Input.touchCount > 0) {	
					Touch touch = Input.touches [0];
					
					switch (touch.phase) {
					// Began and Moved both paint, so dragging a finger paints every tile it passes
					// over.
					case TouchPhase.Began:
						StartClick ();
						break;
					case TouchPhase.Moved:
						StartClick ();
						break;
					case TouchPhase.Ended:
						
						break;
					}
				} 
			}
		}
	}
}
