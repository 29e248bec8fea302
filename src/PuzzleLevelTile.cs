/*
 * Drives one button in the paged level picker. Its 1-based level number is its slot plus 15 per
 * picker row, and it reads that level's star count from PlayerPrefs to fade the unearned stars and
 * decide locking. Clicking stores the zero-based index in MapController and loads the Puzzle
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PuzzleLevelTile : MonoBehaviour
{
	public static bool CheatEnabled = false;
	public int levelIndex;
	public Text levelName;
	public GameObject lockObject;
	public GameObject levelDataObject;
	public tk2dSprite[] starSprites;
	public tk2dSprite[] shadowStarSprites;

	private BoxCollider boxCollider;

	void Awake ()
	{
		GetComponent<GenericButton> ().clickHandler += new ClickEventHandler (ClickButton);
		boxCollider = GetComponent<BoxCollider> ();
	}

	void ClickButton (int buttonID)
	{
		// Slot 4 on row 2 gives level 35, which is stored as index 34.
		int levelID = levelIndex + PuzzleSelect.Instance ().currentRow*15 + 1;
		MapController.currentLevel = levelID-1;
		MapController.isCustomLevel = false;
		SceneManager.LoadScene ("Puzzle");
	}

	void Start ()
	{
		UpdateLevelTile ();
	}

	public void UpdateLevelTile ()
	{
		int levelID = levelIndex + PuzzleSelect.Instance ().currentRow*15 + 1;
		levelName.text = levelID.ToString ();

		int stars = PlayerPrefs.GetInt ("PuzzleLevelStars"+levelID.ToString ());

		for (int x = 0; x < starSprites.Length; x ++)
		{
			if (x < stars)
			{
				starSprites[x].color = new Color (1f, 1f, 1f, 1f);
				shadowStarSprites[x].color = new Color (0.8f, 0.8f, 0.8f, 1f);
			}
			else
			{
				starSprites[x].color = new Color (1f, 1f, 1f, 0.05f);
				shadowStarSprites[x].color = new Color (0.8f, 0.8f, 0.8f, 0.05f);
			}
		}

		// Level 1 and cheat mode are always open. Any other level N opens only when level N-1 has
		// at least one star and N does not exceed playableLevels. The collider follows the same
		// test, so locked tiles take no clicks.
		if (levelID == 1 || CheatEnabled)
		{
			boxCollider.enabled = true;
			lockObject.SetActive (false);
			levelDataObject.SetActive (true);
		}
		else
		{
			bool puzzleCompleted = levelID > PuzzleSelect.playableLevels;

			int prevStars = PlayerPrefs.GetInt ("PuzzleLevelStars"+(levelID-1).ToString ());
			lockObject.SetActive (prevStars <= 0 || puzzleCompleted);
			levelDataObject.SetActive (prevStars > 0 && !puzzleCompleted);
			boxCollider.enabled = prevStars > 0 && !puzzleCompleted;
		}
	}

	void Update ()
	{
	
	}
}
