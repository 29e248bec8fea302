/*
 * Builds a scrolling list with one entry per file in the CustomLevels folder under persistent data
 * each time the object is enabled. It destroys the entries when disabled, so enabling again never
 * duplicates them. Each entry's button ID is its index in the file list, and a message shows when
 * the folder is empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MenuCustomLevels : MonoBehaviour
{
	private static MenuCustomLevels inst;
	public Transform scrollContent;
	public tk2dUIScrollableArea scrollArea;
	public GameObject noLevelMessage;


	public static MenuCustomLevels Instance () { return inst; }
	void Awake () { inst = this; }

	void Start ()
	{	
	}

	void OnDisable ()
	{
		foreach (Transform t in scrollContent)
		{
			Destroy (t.gameObject);
		}				
	}	

	void OnEnable ()
	{
		string levelPath = Application.persistentDataPath + "/CustomLevels/";
		System.IO.Directory.CreateDirectory (levelPath);
		string[] files = System.IO.Directory.GetFiles (levelPath);

		noLevelMessage.SetActive (files.Length <= 0);

		for (int x = 0; x < files.Length; x++)
		{
			GameObject newIcon = (GameObject)Instantiate (Resources.Load ("MenuCustomLevelElement"));
			newIcon.transform.parent = scrollContent;
			// Rows stack downward 0.245 apart after a 0.08 top margin, so entry 2 sits at y -0.57.
			newIcon.transform.localPosition = new Vector3 (0f, -(0.08f+x*0.245f), 0f);
			newIcon.transform.localScale = new Vector3 (0.13f, 0.09f, 0.13f);

			MenuCustomLevelElement menuIcon = newIcon.GetComponent<MenuCustomLevelElement> ();
			menuIcon.GetComponentInChildren<GenericButton> ().buttonID = x;

			string[] pathSplit = files[x].Split ("/"[0]);
			// The name is the text after the last slash up to its first dot, so a file named
			// my.level.txt is listed as MY.
			string[] nameSplit = pathSplit[pathSplit.Length-1].Split ("."[0]);
			string levelName = nameSplit[0];

			DateTime date = System.IO.File.GetLastWriteTime(files[x]);

			menuIcon.SetupElement (levelName,  date.Day.ToString () + "/" + date.Month.ToString () + "/" + date.Year.ToString ());
		}

		scrollArea.ContentLength = scrollArea.MeasureContentLength () + 1.095f;
	}
}
