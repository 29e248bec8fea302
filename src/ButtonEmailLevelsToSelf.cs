/*
 * Gathers every custom level file into one text body, writing each level's name line, then its
 * contents and a blank line, and opens a mail link with that body.
 */
using UnityEngine;
using System.IO;

public class ButtonEmailLevelsToSelf : MonoBehaviour 
{
	// Use this for initialization
	void Start() 
	{
		this.GetComponent<GenericButton>().releaseHandler += this.SaveToEmail;
	}

	void SaveToEmail(int buttonID)
	{
		string filepath = Application.persistentDataPath + "/" + "CustomLevels/";

		Directory.CreateDirectory(filepath);
		string[] fileNameArray = Directory.GetFiles(filepath);
		string fileNameString = string.Empty;

		for(int i = 0; i < fileNameArray.Length; i ++)
		{
			// Takes the text after the last slash, then the text before its first dot, so
			// ".../CustomLevels/My.Level.txt" gives "My".
			string[] splitPathArray = fileNameArray[i].Split("/"[0]);
			var splitNameArray = splitPathArray[splitPathArray.Length - 1].Split("."[0]);

			fileNameString += splitNameArray[0] + System.Environment.NewLine;

			StreamReader levelReader = File.OpenText(fileNameArray[i]);
			fileNameString += levelReader.ReadToEnd() + System.Environment.NewLine +  System.Environment.NewLine;
			levelReader.Close();
		}

		// EscapeDataString percent-encodes newlines and other characters so the body survives
		// inside the mailto query.
		Application.OpenURL("mailto:levels@mail.example?subject=Email&body=" + System.Uri.EscapeDataString(fileNameString));
	}
}
