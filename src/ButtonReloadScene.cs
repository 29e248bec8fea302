using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class ButtonReloadScene : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        GetComponent<GenericButton>().releaseHandler += LoadScene;
	}
	
    private void LoadScene(int buttonID)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    // Update is called once per frame
    void Update ()
    {
	}
}
