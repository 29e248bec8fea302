/*
 * Sizes the camera's target texture to a quarter of the screen, so a 1920x1080 screen renders at
 * 480x270.
 */
using UnityEngine;

public class SetupRT : MonoBehaviour
{

	void Start ()
	{	
		GetComponent<Camera> ().targetTexture.width = Screen.width / 4;
		GetComponent<Camera> ().targetTexture.height = Screen.height / 4;
	}

	void Update ()
	{
	
	}
}
