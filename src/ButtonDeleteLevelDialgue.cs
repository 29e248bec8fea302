/*
 * Asks for confirmation before deleting a custom level. DeleteLevel(string) closes the load menu's
 * dialogue, stores the level name and opens the confirm box. The yes button's release handler then
 * deletes that stored level's file.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class ButtonDeleteLevelDialgue : MonoBehaviour 
{
	//Public
	public GenericButton deleteYesButton;
	public DialogueBox deleteDialgue;

	public Text deleteDescription;

	//Private
	string currentDeleteLevel;

	// Use this for initialization
	void Start () 
	{
		this.deleteYesButton.releaseHandler += DeleteLevel;
	}

	void DeleteLevel (int buttonID)
	{
		File.Delete(Application.persistentDataPath + "/" + "CustomLevels/" + currentDeleteLevel + ".txt");

		deleteDialgue.FinishBox(false);
	}

	public void DeleteLevel(string deleteLevel)
	{
		//Close all open dialogue boxes
		LoadLevelMenu.Instance().dialogueBox.FinishBox(false);
	
		//Open delete dialogue box
		this.deleteDescription.text = "ARE YOU SURE YOU WANT TO DELETE " + deleteLevel + "? YOU CAN'T UNDO.";

		// Kept for the yes handler, which runs later, after the player confirms.
		this.currentDeleteLevel = deleteLevel;

		this.deleteDialgue.OpenBox();
	}
}
