/*
 * Calls ChangeGameState with the inspector-set gameState on press, not release; the object must
 * carry a GenericButton, since nothing here requires one.
 */
using UnityEngine;

public class ButtonPlayEditor : MonoBehaviour
{
    public bool gameState = true;

	// Use this for initialization
	void Start ()
    {
        GetComponent<GenericButton>().clickHandler += PlayEditor;
    }

    private void PlayEditor(int buttonID)
    {
        PuzzleGameController.Instance().ChangeGameState(gameState);
    }
}
