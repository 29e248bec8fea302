/*
 * Asks before replacing an existing custom level. SetupSaveLevel closes the save dialogue, names
 * the level in the prompt and opens this box. The yes button then saves under that remembered name
 * and closes the box without chaining to a next box.
 */
using UnityEngine;

public class ButtonOverwriteDialogue : MonoBehaviour
{
    public GenericButton yesButton;
    public DialogueBox dialgue;
    public UnityEngine.UI.Text description;

    string currentOverwriteLevel;

    void Start()
    {
        yesButton.releaseHandler += OverwriteLevel;
    }

    private void OverwriteLevel(int buttonID)
    {
        MapController.Instance().SaveLevel(currentOverwriteLevel);
        dialgue.FinishBox(false);
    }

    public void SetupSaveLevel(string overwriteLevel)
    {
        ButtonSaveDialogue.Instance().saveDialgue.FinishBox(false);
        description.text = "ARE YOU SURE YOU WANT TO OVEWRITE " + overwriteLevel + "? YOU CAN'T UNDO.";
        currentOverwriteLevel = overwriteLevel;
        dialgue.OpenBox();
    }
}
