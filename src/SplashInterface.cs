/*
 * Switches from the splash to the main menu, enables the music object and starts the music. These
 * are the same steps MenuSplash takes on later visits.
 */
using UnityEngine;
public class SplashInterface : MonoBehaviour
{
	public GameObject mainMenu;
	public GameObject splashMenu;
	public GameObject musicObject;

	public void PlayAudio (AudioController.SoundNames soundName) { AudioController.Instance ().PlaySound (soundName, 1f); }

	public void FinishedAnimation ()
	{
		mainMenu.SetActive (true);
		splashMenu.SetActive (false);
		musicObject.SetActive (true);

		AudioController.Instance ().PlayMusic ();
	}
}
