/*
 * Advances to the next puzzle when the button is released and reloads the Puzzle scene.
 */
using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class ButtonNextLevel : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        GetComponent<GenericButton>().releaseHandler += NextLevel;
	}

    private void NextLevel(int buttonID)
    {
        // With 10 playable levels, a press at index 9 does nothing, since 10 < 10 fails.
        if (MapController.currentLevel + 1 < PuzzleSelect.playableLevels)
        {
            MapController.currentLevel++;
            UnityEngine.SceneManagement.SceneManager.LoadScene("Puzzle");
        }
    }
}
