using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class ButtonLoadScene : MonoBehaviour
{
    public string sceneName;

    // Use this for initialization
    void Start()
    {
        GetComponent<GenericButton>().releaseHandler += LoadScene;
    }
    
    private void LoadScene(int buttonID)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
