/*
 * Asks the Tutorial singleton to show its tutorial each time the button is released.
 */
using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class ButtonShowTutorial : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        GetComponent<GenericButton>().releaseHandler += ShowTutorial;
	}

    private void ShowTutorial(int buttonID)
    {
        Tutorial.Instance().ShowTutorial();
    }
}
