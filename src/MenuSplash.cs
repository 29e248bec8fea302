/*
 * Shows the splash only on the first Start of the session. The static flag survives scene reloads,
 * so later visits open the main menu and start the music directly.
 */
using UnityEngine;

public class MenuSplash : MonoBehaviour
{
	public static bool seenSplash = false;
	public GameObject mainMenu;
	public GameObject splashMenu;
	public GameObject musicObject;

	void Start ()
	{
		if (seenSplash)
		{
			mainMenu.SetActive (true);
			splashMenu.SetActive (false);
			musicObject.SetActive (true);

			AudioController.Instance ().PlayMusic ();
		}
		else
		{
			mainMenu.SetActive (false);
			splashMenu.SetActive (true);
		}
		seenSplash = true;
	}

	void Update ()
	{
	
	}
}
