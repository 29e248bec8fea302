/*
 * Opens the assigned DialogueBox when the button is released, which also closes any box already
 * open.
 */
using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class ButtonOpenDialogue : MonoBehaviour
{
    public DialogueBox dialogueBox;

    // Use this for initialization
    void Start ()
    {
        GetComponent<GenericButton>().releaseHandler += OpenDialogue;
	}
	
    private void OpenDialogue(int buttonID)
    {
        dialogueBox.OpenBox();
    }
}
