/*
 * Opens a first-time dialogue when a scene loads, chosen by gameMode. Arcade and editor modes
 * check one PlayerPrefs flag and use the first dialogue. Puzzle mode has one dialogue per level
 * index and hides the help button for levels beyond them. Any end button marks the current
 * tutorial as seen and saves it, so it is not shown again.
 */
using UnityEngine;
public class Tutorial : MonoBehaviour
{
	public enum GameMode
	{
		ARCADE,
		PUZZLE,
		LEVEL_EDITOR
	}

	private static Tutorial inst;
	public bool inTutorial;
	public GameMode gameMode;
	public DialogueBox[] tutorials;
	public GenericButton[] tutorialEndNextButtons;
	public GameObject helpButton;

	public static Tutorial Instance () { return inst; }
	void Awake ()
	{
		inst = this;

		if (gameMode == GameMode.ARCADE)
		{
			// A missing key reads as 0, so a fresh install shows the tutorial.
			if (PlayerPrefs.GetInt ("ArcadeTutorial") == 0)
			{
				tutorials[0].OpenBox ();	
				inTutorial = true;
			}
		}
		else if (gameMode == GameMode.LEVEL_EDITOR)
		{
			if (PlayerPrefs.GetInt ("EditorTutorial") == 0)
			{
				tutorials[0].OpenBox ();	
				inTutorial = true;
			}
		}
		else if (gameMode == GameMode.PUZZLE)
		{
			int levelID = MapController.currentLevel;
			if (levelID < tutorials.Length)
			{
				if (PlayerPrefs.GetInt ("PuzzleTutorial"+levelID) == 0)
				{
					ShowTutorial ();
				}
			}
			else
			{
				helpButton.SetActive (false);
			}
		}
	
		for (int x = 0; x < tutorialEndNextButtons.Length; x ++)
		{
			tutorialEndNextButtons[x].clickHandler += new ClickEventHandler (FinishTutorial);
		}
	}

	public void ShowTutorial ()
	{
		int levelID = MapController.currentLevel;
		if (levelID  < tutorials.Length)
		{
			tutorials[levelID].OpenBox ();	
			inTutorial = true;
		}
	}

	void FinishTutorial (int buttonID)
	{
		if (gameMode == GameMode.ARCADE)
		{
			PlayerPrefs.SetInt ("ArcadeTutorial", 1);
			PlayerPrefs.Save ();
		}
		else if (gameMode == GameMode.LEVEL_EDITOR)
		{
			PlayerPrefs.SetInt ("EditorTutorial", 1);
			PlayerPrefs.Save ();
		}
		else if (gameMode == GameMode.PUZZLE)
		{
			int levelID = MapController.currentLevel;
			// Level index 2 gives the key PuzzleTutorial2, which matches the check in Awake.
			PlayerPrefs.SetInt ("PuzzleTutorial"+levelID, 1);
			PlayerPrefs.Save ();
		}

		inTutorial = false;
	}

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}
}
