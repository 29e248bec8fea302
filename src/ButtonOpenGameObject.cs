/*
 * On release, shows a target object, or flips its active state when shouldToogle is set, and then
 * optionally hides ownObjectToClose.
 */
using UnityEngine;

[RequireComponent(typeof (GenericButton))]
public class ButtonOpenGameObject : MonoBehaviour
{
    public GameObject gameObjectToOpen;

    public bool shouldToogle;

    public bool shouldCloseSelf;
    public GameObject ownObjectToClose;

	// Use this for initialization
	void Start ()
    {
        GetComponent<GenericButton>().releaseHandler += OpenObject;
	}
	
    private void OpenObject(int buttonID)
    {
        if (shouldToogle)
        {
            // activeSelf reads the object's own flag, so a target under an inactive parent still
            // flips.
            gameObjectToOpen.SetActive(!gameObjectToOpen.activeSelf);
        }
        else
        {
            gameObjectToOpen.SetActive(true);
        }

        if (shouldCloseSelf)
        {
            ownObjectToClose.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update ()
    {
	}
}
