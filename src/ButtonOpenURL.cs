/*
 * Opens the configured url string through Application.OpenURL each time the attached button is
 * released.
 */
using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class ButtonOpenURL : MonoBehaviour
{
    public string url;
	// Use this for initialization
	void Start () {
        GetComponent<GenericButton>().releaseHandler += OpenURL;
	}
	
	void OpenURL (int buttonID)
    {
        Application.OpenURL(url);
    }
}
